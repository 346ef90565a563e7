namespace DeviceSettingsTool.App.Models.Configurations
{
	/// <summary>
	/// 初期設定の読み込み設定
	/// </summary>
	public class InitialSettings
	{
		/// <summary>
		/// 機種一覧取得エラー表示フラグ
		/// </summary>
		public bool DoNotShowFetchErrorAtStartup { get; set; }
		
		/// <summary>
		/// ファイルダイアログを開く時の初期パス
		/// </summary>
		public string FileDialogPath { get; set; }
	}
}
