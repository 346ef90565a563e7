/*
 * TextBox whose first mouse press only gives it focus, swallowing that press so it neither moves
 * the caret nor starts a selection.
 */
using System.Windows.Controls;

namespace DeviceSettingsTool.App.Views
{
    class TextBoxEx : TextBox
    {
        public TextBoxEx()
        {
            PreviewMouseDown += (sender, e) =>
            {
                if (IsFocused)
                    return;
                e.Handled = true;
                Focus();
            };
        }
    }
}
