using System.Windows;

namespace DeviceSettingsTool.App.Views
{
    /// <summary>
    /// Message box owned by the given window; without an owner, as before the main window
    /// exists, it opens on its own.
    /// </summary>
    public static class MessageBoxEx
    {
        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return owner == null
                ? MessageBox.Show(text, caption, button, icon)
                : MessageBox.Show(owner, text, caption, button, icon);
        }
    }
}
