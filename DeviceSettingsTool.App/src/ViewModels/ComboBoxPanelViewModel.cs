/*
 * Builds and drives one combo-box settings panel. From turns a capability feature into item view
 * models, drops culture-specific CommandMode entries, and picks the starting item from the
 * printer's stored setting or else the feature default. When no stored value was used, the
 * constructor replaces that start item with a culture-based choice for the unit, time, language
 * and date format panels. Selecting the feature's message option can pop a dialog.
 * AggregateConfigurations reports the chosen option name under the panel name, forcing 20 for
 * AutoPowerOff on LOT6 models, and UpdateAutoPowerOffList trims that list while the box is
 * focused.
 */
using DeviceSettingsTool.App.Models.Configurations.UI;
using ReactiveUI;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using DeviceSettingsTool.App.Models.Components;
using DeviceSettingsTool.App.Models.Configurations.Capability;
using DeviceSettingsTool.Command;
using System.Globalization;
using DeviceSettingsTool.App.Views.Component;

namespace DeviceSettingsTool.App.ViewModels
{
    public class ComboBoxPanelViewModel : PanelViewModelBase
    {
        public ComboBoxPanelViewModel()
            : this("Default display id", "Default name", null, null, null, true) { }

        /// <summary>
        /// Captured once per instance, before the constructor body runs, so ChangeDefaultOption
        /// uses the culture current at construction time; CheckOptions reads the culture again on
        /// its own.
        /// </summary>
        CultureInfo currentCulture = CultureInfo.CurrentCulture;
        /// <summary>
        /// With isChangeDefault false, defaultOption stays exactly as passed; with true,
        /// ChangeDefaultOption may replace it for the four locale-sensitive panels. The options are
        /// put in a new ReactiveList so later removals notify the bound view.
        /// </summary>
        public ComboBoxPanelViewModel(string displayNameID, string name, IEnumerable<ComboBoxItemViewModel> options, ComboBoxItemViewModel defaultOption, string messageOption, bool isChangeDefault)
        {
            DisplayNameID = displayNameID;
            Name = name;
            Options = new ReactiveList<ComboBoxItemViewModel>(options);
            // This assignment and those in ChangeDefaultOption go through the SelectedOption
            // setter, so its message check also runs during construction.
            SelectedOption = defaultOption;
            MessageOption = messageOption;
            IsEnabled = true;
            if(isChangeDefault)
            {
                ChangeDefaultOption();
            }
        }

        public string DisplayNameID { get; }

        public string Name { get; }


        public string MessageOption { get; }

        private bool _isEnabled;
        public bool IsEnabled
        {
            get => _isEnabled;
            set => this.RaiseAndSetIfChanged(ref _isEnabled, value);
        }

        // ComboBoxにフォーカスがあるかを判定するフラグ
        public bool IsFocused { get; set; }

        public IReactiveList<ComboBoxItemViewModel> Options { get; }

        private ComboBoxItemViewModel _selectedOption;
        public ComboBoxItemViewModel SelectedOption
        {
            get => _selectedOption;
            set 
            {
                // The dialog keyed DisplayNameID + "_Message" appears when the new item's Name
                // equals MessageOption and either the selected printer's port is a Bluetooth port
                // or this panel is not AirplaneMode, so for AirplaneMode it appears only on
                // Bluetooth. The port lookup is evaluated first, whatever the panel, and the
                // dialog is shown before the value is stored, even when the same item is set
                // again.
                if (value != null && value.Name == MessageOption && (WindowsSpoolerComponent.IsBluetoothPort(WindowsSpoolerComponent.GetPortName(SelectedInfo.SelectedPrinter.Name)) || DisplayNameID != "AirplaneMode"))
                {
                    var service = new MessageDialogServiceHolder().GetService();
                    service.ShowMessageDialogAsterisk(DisplayNameID + "_Message");
                }
                this.RaiseAndSetIfChanged(ref _selectedOption, value);
            }
        }

        /// <summary>
        /// Returns a single pair of panel name and the selected option's bare Name. For example, a
        /// stored "30" on a LOT6 AutoPowerOff panel yields ("AutoPowerOff", "20"), matching the
        /// list UpdateAutoPowerOffList keeps.
        /// </summary>
        public override IEnumerable<KeyValuePair<string, Value>> AggregateConfigurations(bool isAllSettings = false)
        {
            string optionName = SelectedOption.Name;
            if(Name == "AutoPowerOff")
            {
                if (SelectedInfo.IsLot6Model && SelectedOption.Name != "20" && SelectedOption.Name != "10") //機種がLOT6で、かつ20分、10分以外が選択されていたら 20分を出力する。
                {
                    optionName = "20";
                }
            }
            return new List<KeyValuePair<string, Value>>()
            {
                new KeyValuePair<string, Value>(Name, optionName)
            };
        }

        /// <summary>
        /// Returns null when the capabilities have no feature named like the panel, so no panel is
        /// built for it.
        /// </summary>
        public static ComboBoxPanelViewModel From(Panel panel, Capabilities capabilities, List<KeyValuePair<string, Value>> printerSettings)
        {
            string panelName = panel.Name;
            var feature = capabilities.Features.FirstOrDefault(x => x.Name == panelName);
            if (feature == null) return null;
            if (panelName == "Linerless" && CultureInfo.CurrentCulture.Name == "ja-JP") return null; // 国内向けの仕様で「Linerless」のComboBoxが表示されないよう対応。「Linerless」の元定義はよく分からず影響が大きいので上記処理ではじく

            // Each item's DisplayNameID is the feature name, an underscore and the option. For
            // example, feature Unit with option mm gives "Unit_mm", the key ChangeDefaultOption
            // looks for, while Name keeps the bare "mm".
            var options = feature.Options.Select(op => new ComboBoxItemViewModel(feature.Name + "_" + op, op)).ToList();
            options = CheckOptions(panelName, options);
            string messageOption = feature.MessageOption;
            ComboBoxItemViewModel defaultOption = null;
            bool isChangeDefaultOption = true;
            // The first stored setting for this panel with a non-null value decides the start item
            // and turns off the locale-based default, even when its value matches no option. In
            // that case Find returns null and the feature default below is used, still without the
            // locale override.
            if (printerSettings != null)
            {
                foreach (KeyValuePair<string, Value> setting in printerSettings)
                {
                    if (setting.Key == panelName && !setting.Value.IsNull())
                    {
                        defaultOption = options.Find(opt => opt.Name == setting.Value);
                        isChangeDefaultOption = false;
                        break;
                    }
                }
            }
            if (defaultOption == null)
            {
                defaultOption = options.Find(opt => opt.Name == feature.Default);
            }
            return new ComboBoxPanelViewModel(panelName, panelName, options, defaultOption, messageOption, isChangeDefaultOption);
        }

        /// <summary>
        /// Sets a locale-based selection for Unit, TimeFormat, Language and DateFormat; when the
        /// wanted item is missing, the option selected before is kept.
        /// </summary>
        private void ChangeDefaultOption()
        {
            // The item chosen by From is kept as the fallback for lookups that find nothing.
            var defaultOption = SelectedOption;
            if (DisplayNameID == "Unit")
            {
                // en-US picks inch and, below, the 12-hour time format; every other culture picks
                // mm and the 24-hour format.
                SelectedOption = (currentCulture.Name == "en-US" ? Options.FirstOrDefault(x => x.DisplayNameID == "Unit_inch") : Options.FirstOrDefault(x => x.DisplayNameID == "Unit_mm")) ?? defaultOption;
            }

            if (DisplayNameID == "TimeFormat")
            {
                SelectedOption =(currentCulture.Name == "en-US" ? Options.FirstOrDefault(x => x.DisplayNameID == "TimeFormat_1:59AM") : Options.FirstOrDefault(x => x.DisplayNameID == "TimeFormat_01:59(24)")) ?? defaultOption;
            }

            if (DisplayNameID == "Language")
            {
                if(currentCulture.Name == "ja-JP")
                {
                    SelectedOption = Options.FirstOrDefault(x => x.DisplayNameID == "Language_Japanese");
                }
                else if(currentCulture.Name == "zh-TW")
                {
                    SelectedOption = Options.FirstOrDefault(x => x.DisplayNameID == "Language_TraditionalChinese");
                }
                else if(currentCulture.Name == "zh-CN")
                {
                    // zh-CN tries Chinese, then SimplifiedChinese, then TraditionalChinese, taking
                    // the first one this device offers.
                    SelectedOption = Options.FirstOrDefault(x => x.DisplayNameID == "Language_Chinese");
                    if(SelectedOption == null)
                    {
                        SelectedOption = Options.FirstOrDefault(x => x.DisplayNameID == "Language_SimplifiedChinese");
                    }
                    if(SelectedOption == null)
                    {
                        SelectedOption = Options.FirstOrDefault(x => x.DisplayNameID == "Language_TraditionalChinese");
                    }
                }
                else
                {
                    SelectedOption = Options.FirstOrDefault(x => x.DisplayNameID == "Language_English");
                }

                // Any language lookup that found nothing falls back to English, then to the option
                // selected before.
                if(SelectedOption == null)
                {
                    SelectedOption = Options.FirstOrDefault(x => x.DisplayNameID == "Language_English") ?? defaultOption;
                }
            }

            if(DisplayNameID == "DateFormat")
            {
                // ja-JP and zh-CN get the year-first format and en-US the month-first one; any
                // other culture gets day-first. For example, de-DE selects DateFormat_31/01/2099
                // if offered. The returns only skip the day-first line.
                if(currentCulture.Name == "ja-JP" || currentCulture.Name == "zh-CN")
                {
                    SelectedOption = Options.FirstOrDefault(x => x.DisplayNameID == "DateFormat_2099/01/31") ?? defaultOption;
                    return;
                }
                if(currentCulture.Name == "en-US")
                {
                    SelectedOption = Options.FirstOrDefault(x => x.DisplayNameID == "DateFormat_1/31/2099") ?? defaultOption;
                    return;
                }
                SelectedOption = Options.FirstOrDefault(x => x.DisplayNameID == "DateFormat_31/01/2099") ?? defaultOption;
            }
        }

        /// <summary>
        /// Edits the given list in place and returns it. Only CommandMode is filtered: ja-JP drops
        /// the two CPCL emulation entries, and every other culture drops SBPL emulation.
        /// </summary>
        private static List<ComboBoxItemViewModel> CheckOptions(string name, List<ComboBoxItemViewModel> options)
        {
            CultureInfo currentCulture = CultureInfo.CurrentCulture;
            if (name == "CommandMode")
            {
                if(currentCulture.Name == "ja-JP")
                {
                    for(int i = 0; i< options.Count(); i++)
                    {
                       if(options[i].DisplayNameID == "CommandMode_CPCLemulation" || options[i].DisplayNameID == "CommandMode_CPCLLinePrintemulation") 
                       {
                            options.Remove(options[i]);
                            // Stepping back after a removal makes the loop re-check the item that
                            // shifted into index i, so adjacent matches are both removed.
                            i--;
                       }
                    }
                }
                else
                {
                    for (int i = 0; i <options.Count(); i++)
                    {
                        if(options[i].DisplayNameID == "CommandMode_SBPLemulation") 
                        {
                            options.Remove(options[i]);
                            i--;
                        }
                    }
                }

            }
            return options;
        }

        /// <summary>
        /// Acts only on a LOT6 AutoPowerOff panel while the box has focus (see SetFocus). It
        /// removes every option except 10 and 20 from the bound list, and if the selected item was
        /// removed, it selects 20, or null when 20 is not offered.
        /// </summary>
        public void UpdateAutoPowerOffList()
        {
            if(Name == "AutoPowerOff" && SelectedInfo.IsLot6Model) //機種がLOT6で、かつ20分、10分以外の選択肢をすべて削除する。
            {
                if(IsFocused)
                {
                    for (int i = 0; i < Options.Count(); i++)
                    {
                        if(Options[i].Name != "20" && Options[i].Name != "10") 
                        {
                            Options.Remove(Options[i]);
                            i--;
                        }
                    }
                    if (!Options.Contains(SelectedOption)) 
                    {
                        SelectedOption = Options.FirstOrDefault(opt => opt.Name == "20");
                    }
                }
            }
        }

        public void SetFocus()
        {
            IsFocused = true;
        }

        public void RemoveFocus()
        {
            IsFocused = false;
        }
    }

    /// <summary>
    /// One selectable entry. DisplayNameID is the feature-qualified key used for lookups; Name is
    /// the bare option value that is aggregated and compared with MessageOption and stored
    /// settings.
    /// </summary>
    public class ComboBoxItemViewModel : ReactiveObject
    {
        public ComboBoxItemViewModel()
            : this("Default display name", "Default name") { }

        public ComboBoxItemViewModel(string displayNameID, string name)
        {
            DisplayNameID = displayNameID;
            Name = name;
        }

        public string DisplayNameID { get; }

        public string Name { get; }

    }
}
