namespace DeviceSettingsTool.App.Models.Services
{
	/// <summary>
	/// 初期設定の機種データサービス用ホルダー
	/// </summary>
	public class InitialSettingsServiceHolder
	{
		/// <summary>
		/// 機種データサービスのインスタンスを取得する
		/// </summary>
		/// <returns>機種データサービスインスタンス</returns>
		public IInitialSettingsService GetService()
		{
			// Returns null until SetService has been called on any holder.
			return Service;
		}

		/// <summary>
		/// 機種データサービスのインスタンスを保持する
		/// </summary>
		/// <param name="service">機種データサービスインスタンス</param>
		public void SetService(IInitialSettingsService service)
		{
			// The field is static, so this replaces the service seen by every holder instance, and
			// a later call overwrites it.
			Service = service;
		}

		/// <summary>
		/// 機種データサービス
		/// </summary>
		private static IInitialSettingsService Service = null;
	}
}
