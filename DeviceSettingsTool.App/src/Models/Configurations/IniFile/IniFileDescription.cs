using System.Collections.Generic;

namespace DeviceSettingsTool.App.Models.Configurations.IniFile
{
	/// <summary>
	/// 設定ファイルにて設定するオプション
	/// </summary>
	public class Option
	{
		/// <summary>
		/// Name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Value
		/// </summary>
		public string Value { get; set; }
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	public class Setting
	{
		/// <summary>
		/// Option
		/// </summary>
		public IList<Option> Options { get; set; }
	}
}
