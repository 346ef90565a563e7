using DeviceSettingsTool.App.Models.Configurations.Capability;
using DeviceSettingsTool.App.Models.Configurations.IniFile;
using DeviceSettingsTool.App.Models.Configurations.UI;
using System.Collections.Generic;

namespace DeviceSettingsTool.App.Models.Configurations
{
	/// <summary>
	/// モデル有効化設定(run.cmd)
	/// </summary>
	public class ModelInitialization
	{
		/// <summary>
		/// 機種名
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// チェックボックスの不活性化設定
		/// </summary>
		public DisableCheck DisableChecks { get; set; }

		/// <summary>
		/// BRPrintDeviceInit.iniの設定
		/// </summary>
		public Setting Settings { get; set; }
	}

	/// <summary>
	/// 機種データ設定
	/// </summary>
	public class ModelDescription
	{
		/// <summary>
		/// 機種名
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// モデル出力名
		/// </summary>
		public string OutputName { get; set; }

		/// <summary>
		/// 解像度
		/// </summary>
		public int Resolution { get; set; }

		/// <summary>
		/// シリーズコード
		/// </summary>
		public char SeriesCode { get; set; }

		/// <summary>
		/// モデルコード
		/// </summary>
		public char ModelCode { get; set; }

		/// <summary>
		/// 通信種別
		/// </summary>
		public Communication Communication { get; set; }

		/// <summary>
		/// レイアウト情報
		/// </summary>
		public Layout Layout { get; set; }

		/// <summary>
		/// 機種にて指定可能となるパラメータ・値
		/// </summary>
		public Capabilities Capabilities { get; set; }

		/// <summary>
		/// 地域設定データ
		/// </summary>
		public IList<Localization> Localizations { get; set; }
	}

	/// <summary>
	/// 共通データ設定
	/// </summary>
	public class CommonDescription
	{
		/// <summary>
		/// 本ツールバージョン情報
		/// </summary>
		public string Version { get; set; }

		/// <summary>
		/// 著作権情報
		/// </summary>
		public string Copyright { get; set; }

		/// <summary>
		/// ライセンス情報
		/// </summary>
		public string LicenceInformation { get; set; }
	}
}
