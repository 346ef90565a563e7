/*
 * Backs a password panel made of an ON/OFF choice and a numeric password field. From reads the
 * panel's password capability and the printer's saved settings to pick the starting option and
 * password. The SelectedOption setter keeps the password in CurrentValue while the disable option
 * is chosen and puts it back afterwards. AggregateConfigurations writes the choice, and also the
 * password when the choice is ON.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.App.Models.Configurations;
using DeviceSettingsTool.App.Models.Configurations.Capability;
using DeviceSettingsTool.App.Models.Configurations.UI;
using DeviceSettingsTool.App.ViewModels;
using DeviceSettingsTool.Command;
using ReactiveUI;

namespace DeviceSettingsTool.App.ViewModels
{
    public class PasswordPanelViewModel : PanelViewModelBase
    {

        /// <summary>
        /// The parameterless chain passes an empty option list and a placeholder default option,
        /// because the SelectedOption setter reads the option it is given.
        /// </summary>
        public PasswordPanelViewModel() : this(displayNameID: "", comboBoxOptions: Enumerable.Empty<ComboBoxItemViewModel>(), defaultComboBoxOption: new ComboBoxItemViewModel(), maxLength: default(int), disableOption: null, passwordValue: null) { }

        /// <summary>
        /// Order matters here: DisableOption must be set before SelectedOption, because the setter
        /// compares against it. The setter then runs before any password exists, so the branch
        /// below sets the real starting password.
        /// </summary>
        public PasswordPanelViewModel(string displayNameID, IEnumerable<ComboBoxItemViewModel> comboBoxOptions, ComboBoxItemViewModel defaultComboBoxOption, int maxLength, string disableOption, string passwordValue)
        {
            DisplayNameID = displayNameID;
            ComboBoxOptions = new ReactiveList<ComboBoxItemViewModel>(comboBoxOptions);
            DisableOption = disableOption;
            SelectedOption = defaultComboBoxOption;
            MaxLength = maxLength;

            // When the starting option is the disable option, any saved password is dropped so the
            // field starts empty; otherwise a missing password becomes empty text.
            if (SelectedOption.DisplayNameID == DisableOption)
            {
                PasswordValue = "";
            }
            else
            {
                PasswordValue = passwordValue ?? "";
            }
        }

        public string DisplayNameID { get; }

        public IReadOnlyList<ComboBoxItemViewModel> ComboBoxOptions { get; }

        private ComboBoxItemViewModel _selectedOption;
        public ComboBoxItemViewModel SelectedOption
        {
            get => _selectedOption;
            // Choosing the disable option moves the current password into CurrentValue and clears
            // the field, and choosing any other option copies CurrentValue back. Example: with
            // password "1234", choosing the disable option leaves PasswordValue "" and
            // CurrentValue "1234", and choosing the other option restores "1234". This logic runs
            // on every assignment, even when the option is unchanged.
            set
            {
                this.RaiseAndSetIfChanged(ref _selectedOption, value);
                IsEnabled = SelectedOption.DisplayNameID == DisableOption ? false : true;
                if (SelectedOption.DisplayNameID == DisableOption)
                {
                    IsEnabled = false;
                    CurrentValue = PasswordValue;
                    PasswordValue = "";
                }
                else
                {
                    IsEnabled = true;
                    PasswordValue = CurrentValue;
                }
            }
        }

        public int MaxLength { get; }

        public string DisableOption { get; }

        private bool _isEnabled;
        public bool IsEnabled
        {
            get => _isEnabled;
            set => this.RaiseAndSetIfChanged(ref _isEnabled, value);
        }

        private bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;
            set => this.RaiseAndSetIfChanged(ref _isChecked, value);
        }

        private string _passwordValue;
        public string PasswordValue
        {
            get => _passwordValue;
            // Only empty text, or text that int.TryParse accepts, is stored; any other input,
            // including null, is ignored and the previous value stays. Example: "0123" and "-5"
            // are kept, but "12a" is dropped.
            set
            {
                if (value == "")
                {
                    this.RaiseAndSetIfChanged(ref _passwordValue, value);
                    return;
                }
                if (!int.TryParse(value, out int result))
                {
                    return;
                }
                this.RaiseAndSetIfChanged(ref _passwordValue, value);
            }
        }

        /// <summary>
        /// Holds the password while the disable option is selected; it starts as null.
        /// </summary>
        public string CurrentValue;

        public override IEnumerable<KeyValuePair<string, Value>> AggregateConfigurations(bool isAllSettings = false)
        {
            // Only the option named "ON" adds a second pair, keyed DisplayNameID + "_Password".
            // The isAllSettings argument does not change the result.
            if (SelectedOption.Name == "ON")
            {
                //Password feature with a password
                return new List<KeyValuePair<string, Value>>
                {
                new KeyValuePair<string, Value>(DisplayNameID, SelectedOption.Name),
                new KeyValuePair<string, Value>(DisplayNameID + "_Password", PasswordValue)
                };
            }
            else
            {
                //Feature off means no password is sent. 
                return new List<KeyValuePair<string, Value>>
                {
                new KeyValuePair<string, Value>(DisplayNameID, SelectedOption.Name)
                };
            }
        }

        public static PasswordPanelViewModel From(Panel panel, Capabilities capabilities, List<KeyValuePair<string, Value>> printerSettings)
        {
            var panelName = panel.Name;

            // A panel with no matching password capability gets no view model, and the caller
            // receives null.
            var parameter = capabilities.PasswordParameters.FirstOrDefault(x => x.Name == panelName);
            if (parameter == null)
            {
                return null;
            }

            var comboBoxOptions = new List<ComboBoxItemViewModel>()
            {
                new ComboBoxItemViewModel("ON", "ON"),
                new ComboBoxItemViewModel("OFF", "OFF"),
            };

            // The capability's default picks the starting option, and saved printer settings below
            // can override it.
            var defaultComboBoxOption = comboBoxOptions.Find(opt => opt.Name == parameter.Default);

            string passwordValue = null;
            if (printerSettings != null)
            {
                // Every setting is scanned, so when a key repeats, the last one wins. A null value
                // for the panel key leaves the current choice in place.
                foreach (var setting in printerSettings)
                {
                    if (setting.Key == panelName)
                    {
                        if (setting.Value.IsNull())
                        {
                            continue;
                        }

                        defaultComboBoxOption = comboBoxOptions.Find(opt => opt.Name == setting.Value);
                    }

                    if (setting.Key == panelName + "_Password")
                    {
                        passwordValue = setting.Value.AsString();
                    }
                }
            }

            var maxLength = parameter.MaxLength;
            var disableOption = parameter.DisableOption;
            return new PasswordPanelViewModel(panelName, comboBoxOptions, defaultComboBoxOption, maxLength, disableOption, passwordValue);
        }
    }
}
