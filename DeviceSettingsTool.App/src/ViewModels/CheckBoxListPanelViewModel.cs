using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using DeviceSettingsTool.App.Models.Configurations.Capability;
using DeviceSettingsTool.App.Models.Configurations.UI;
using DeviceSettingsTool.App.Views.Component;
using DeviceSettingsTool.Command;
using ReactiveUI;

namespace DeviceSettingsTool.App.ViewModels
{
    /// <summary>
    /// Panel for a list of on/off settings that are chosen in the check box dialog. Each option
    /// is its own setting key, sent as "1" when checked and "0" otherwise.
    /// </summary>
    public class CheckBoxListPanelViewModel : PanelViewModelBase
    {
        public CheckBoxListPanelViewModel(string displayNameID, IEnumerable<KeyValuePair<string, bool>> checkBoxList)
        {
            DisplayNameID = displayNameID;
            CheckBoxList = checkBoxList.ToList();
            // A cancelled dialog gives no list, so the states stay as they were.
            SelectItemsCommand = ReactiveCommand.Create(() =>
            {
                var result = new CheckBoxsDialogServiceHolder().GetService().DisplayDialog(CheckBoxList);
                if (result != null)
                {
                    CheckBoxList = result.ToList();
                }
            });
        }

        public string DisplayNameID { get; }

        private List<KeyValuePair<string, bool>> _checkBoxList;
        public List<KeyValuePair<string, bool>> CheckBoxList
        {
            get => _checkBoxList;
            set => this.RaiseAndSetIfChanged(ref _checkBoxList, value);
        }

        public ReactiveCommand<Unit, Unit> SelectItemsCommand { get; }

        public override IEnumerable<KeyValuePair<string, Value>> AggregateConfigurations(bool isAllSettings = false)
        {
            return CheckBoxList.Select(x => new KeyValuePair<string, Value>(x.Key, x.Value ? "1" : "0")).ToList();
        }

        /// <summary>
        /// Returns null when the capabilities define no list of this name. An option is checked
        /// when the printer's value for it is "1".
        /// </summary>
        public static CheckBoxListPanelViewModel From(Panel panel, Capabilities capabilities, List<KeyValuePair<string, Value>> printerSettings)
        {
            var parameter = capabilities.CheckBoxListParameters?.FirstOrDefault(x => x.Name == panel.Name);
            if (parameter == null) return null;
            var checkBoxList = parameter.Options.Select(op => new KeyValuePair<string, bool>(op,
                printerSettings != null && printerSettings.Any(x => x.Key == op && x.Value?.ToString() == "1")));
            return new CheckBoxListPanelViewModel(panel.Name, checkBoxList);
        }
    }
}
