/*
 * Maps a panel definition to the view model that displays it, choosing by the panel's type. Each
 * branch passes only what that kind of panel takes. Resolution goes to group box, float up-down
 * and combo-with-child panels. The current printer settings go to every kind except DateTime and
 * TextBlock. TextBlock gets neither capabilities nor settings.
 */
using System.Collections.Generic;
using DeviceSettingsTool.App.Models.Configurations.Capability;
using DeviceSettingsTool.App.ViewModels.Components;
using DeviceSettingsTool.Command;
using DeviceSettingsTool.App.Models.Configurations.UI;
using PanelType = DeviceSettingsTool.App.Models.Configurations.UI.PanelType;

namespace DeviceSettingsTool.App.ViewModels
{
    public static class PanelViewModel
    {
        /// <summary>
        /// The type checks run in sequence and the first match returns, so each type leads to
        /// exactly one view model.
        /// </summary>
        public static IPanelViewModel CreatePanel(Panel panel, Capabilities capabilities, int resolution, List<KeyValuePair<string, Command.Value>> printerSettings)
        {
            if (panel.Type == PanelType.GroupBox)
            {
                return GroupBoxPanelViewModel.From(panel, capabilities, resolution, printerSettings);
            }

            if (panel.Type == PanelType.ComboBox)
            {
                return ComboBoxPanelViewModel.From(panel, capabilities, printerSettings);
            }
            if (panel.Type == PanelType.FileBrowse)
            {
                // A new FileDialogComponent is made for each file browse panel and passed in, so
                // panels do not share one dialog helper.
                var fileDialog = new FileDialogComponent();
                return FileBrowsePanelViewModel.From(panel, capabilities, fileDialog, printerSettings);
            }

            if (panel.Type == PanelType.IntegerUpDown)
            {
                return IntegerUpDownPanelViewModel.From(panel, capabilities, printerSettings);
            }
            if (panel.Type == PanelType.FloatUpDown)
            {
                return FloatUpDownPanelViewModel.From(panel, capabilities, resolution, printerSettings);
            }
            if (panel.Type == PanelType.CheckBoxList)
            {
                return CheckBoxListPanelViewModel.From(panel, capabilities, printerSettings);
            }
            if (panel.Type == PanelType.Password)
            {
                return PasswordPanelViewModel.From(panel, capabilities, printerSettings);
            }
            if (panel.Type == PanelType.TextField)
            {
                return TextFieldPanelViewModel.From(panel, capabilities, printerSettings);
            }
            if (panel.Type == PanelType.DateTime)
            {
                // Date-time panels are built from the definition and capabilities alone, without
                // the current printer settings.
                return DateTimePanelViewModel.From(panel, capabilities);
            }
            if (panel.Type == PanelType.TextBlock)
            {
                // Text blocks are built from the definition alone, needing neither capabilities
                // nor settings.
                return TextBlockPanelViewModel.From(panel);
            }
            if (panel.Type == PanelType.ComboBoxWithDateTime)
            {
                return ComboBoxWithDateTimePanelViewModel.From(panel, capabilities, printerSettings);
            }
            if (panel.Type == PanelType.ComboBoxWithChild)
            {
                return ComboBoxWithChildViewModel.From(panel, capabilities, resolution, printerSettings);
            }
            // Any type not matched above yields null, so callers must check the result before
            // using it.
            return null;
        }

    }
}
