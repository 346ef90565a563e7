using System.Collections.Generic;

namespace DeviceSettingsTool.App.Models.Configurations.IniFile
{
	/// <summary>
	/// チェックボックス不活性化設定
	/// </summary>
	public class DisableCheck
	{
		/// <summary>
		/// Tab毎のチェック不活性化最低設定
		/// </summary>
		public IList<Tab> Tabs { get; set; }
	}

	/// <summary>
	/// Tab毎のチェック不活性化最低設定
	/// </summary>
	public class Tab
	{
		/// <summary>
		/// Tab名
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// チュック不活性化要否
		/// </summary>
		public bool DisableCheck { get; set; }
	}
}
