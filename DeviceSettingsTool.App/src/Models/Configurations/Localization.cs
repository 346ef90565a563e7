using DeviceSettingsTool.App.Models.Configurations.Capability;

namespace DeviceSettingsTool.App.Models.Configurations
{
	/// <summary>
	/// 地域設定データ
	/// </summary>
	public class Localization
	{
		/// <summary>
		/// Locale
		/// </summary>
		public string Locale { get; set; }

		/// <summary>
		/// オーバーライドを行うCapabilities
		/// </summary>
		public Capabilities OverrideCapabilities { get; set; }
	}
}
