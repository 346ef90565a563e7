namespace DeviceSettingsTool.App.Models.Configurations
{
	/// <summary>
	/// 通信規格設定クラス
	/// </summary>
	public class Communication
	{
		/// <summary>
		/// USB通信の有無
		/// </summary>
		public bool USB { get; set; }

		/// <summary>
		/// Bluetooth通信の有無
		/// </summary>
		public bool BTH { get; set; }

		/// <summary>
		/// WLAN通信の有無
		/// </summary>
		public bool WLAN { get; set; }
	}
}
