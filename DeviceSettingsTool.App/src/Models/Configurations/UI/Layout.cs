using System.Collections.Generic;

namespace DeviceSettingsTool.App.Models.Configurations.UI
{
	/// <summary>
	/// Tabスキーマ
	/// </summary>
	public class Tab
	{
		/// <summary>
		/// Tab Name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// 子要素
		/// </summary>
		public IList<Panel> Children { get; set; } = new List<Panel>();
	}

	/// <summary>
	/// Panelスキーマ
	/// </summary>
	public class Panel
	{
		/// <summary>
		/// Panelタイプ
		/// </summary>
		public PanelType Type { get; set; }

		/// <summary>
		/// Panel名
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// 子要素
		/// </summary>
		public IList<Panel> Children { get; set; }
	}

	/// <summary>
	/// レイアウトスキーマ
	/// </summary>
	public class Layout
	{
		/// <summary>
		/// Tabスキーマ
		/// </summary>
		public IList<Tab> Tabs { get; set; }
	}
}
