using System;
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.App.Models.Configurations;
using DeviceSettingsTool.App.Models.Configurations.Capability;
using DeviceSettingsTool.App.Models.Configurations.UI;
using DeviceSettingsTool.Command;
using ReactiveUI;
using static DeviceSettingsTool.App.ViewModels.MainViewModel;

namespace DeviceSettingsTool.App.ViewModels
{

    /// <summary>
    /// One tab of panels; its disable flag decides whether the tab's settings are applied.
    /// </summary>
    public class TabViewModel : ReactiveObject, IConfigurationAggregatable
    {
        public TabViewModel() : this(displayNameID: "", children: Enumerable.Empty<IPanelViewModel>(), disableCheck: false)
        { }

        public TabViewModel(string displayNameID, IEnumerable<IPanelViewModel> children, bool disableCheck)
        {
            DisplayNameID = displayNameID;
            Children = new ReactiveList<IPanelViewModel>(children);
            IsDisableSettings = disableCheck;
        }

        public string DisplayNameID { get; }

        // A flag whether to disable checks when printer is connected.
        private bool _isdiableSettings;
        public bool IsDisableSettings
        {
            get => _isdiableSettings;
            set
            {
                this.RaiseAndSetIfChanged(ref _isdiableSettings, value);
                // Keeps IsEnableSettings the exact inverse of IsDisableSettings; set only the
                // disable flag from outside.
                IsEnableSettings = (value == false);
            }
        }
        
        private bool _isEnableSettings;
        public bool IsEnableSettings
        {
            get => _isEnableSettings;
            set => this.RaiseAndSetIfChanged(ref _isEnableSettings, value);
        }
        
        public IReactiveList<IPanelViewModel> Children { get; }
        /// <summary>
        /// Flattens every child panel's key/value pairs in child order.
        /// </summary>
        public IEnumerable<KeyValuePair<string, Value>> AggregateConfigurations(bool isAllSettings)
            => Children.SelectMany(child => child.AggregateConfigurations(isAllSettings), (child, keyvalue) => keyvalue);
        
        /// <summary>
        ///  Gets the disable check of this tab for saving.
        /// </summary>
        public KeyValuePair<string, bool> AggregateDisableCheck()
        {
            return new KeyValuePair<string, bool>( this.DisplayNameID, this.IsDisableSettings);
        }

        /// <summary>
        /// To check IPanelViewModels of this tab are apply settings or not.
        /// </summary>
        /// <returns>
        ///   False means IPanelViewModels were not to apply settings.
        ///  True means IPanelViewModels were to apply settings.
        /// </returns>
        public bool IsApplySettings()
        {
            return IsEnableSettings;
        }

        /// <summary>
        /// Initialize tabviewmodel for All/Import settings mode.
        /// </summary>
        /// <param name="tab">YamlData</param>
        /// <param name="capabilities">Capability data of printer</param>
        /// <param name="printerSettings">Current printer settings</param>
        /// <param name="isUpdateDisableChecks">To check whether printer information unchanged</param>
        /// <param name="currentDisableChecks">IniFile data of disable checks</param>
        /// <returns>TabViewModel</returns>
        public TabViewModel From(Tab tab, Capabilities capabilities, int resolution, List<KeyValuePair<string, Value>> printerSettings, UpdateCheck isUpdateDisableChecks
            , IEnumerable<KeyValuePair<string, bool>> currentDisableChecks)
        {
            var panels = new List<IPanelViewModel>();

            bool disableCheck = false;
            UpdateCheck updateDisableChecks = UpdateCheck.AllDisable;

            //Check whether current printer setting is empty or not.
            if (printerSettings == null || printerSettings.Count == 0 || isUpdateDisableChecks == UpdateCheck.Default)
            {
                updateDisableChecks = UpdateCheck.Default;
            }

            disableCheck = IsDisableCheck(updateDisableChecks, tab.Name);

            // When nothing changed, the stored flag wins; a tab missing from the stored list gets
            // false, so it is enabled.
            if (isUpdateDisableChecks == UpdateCheck.No)
            {
                disableCheck = currentDisableChecks.FirstOrDefault(x => x.Key == tab.Name).Value;
            }

            foreach (var panel in tab.Children)
            {
                // Panels with no matching capability come back null and are left out of the tab.
                var viewModel = PanelViewModel.CreatePanel(panel, capabilities, resolution, printerSettings);
                if (viewModel != null)
                {
                    panels.Add(viewModel);
                }
            }

            return new TabViewModel(tab.Name, panels, disableCheck);
        }

        /// <summary>
        /// Initialize tabviewmodel for first driver setting tool launched.
        /// </summary>
        /// <param name="tab">YamlData</param>
        /// <param name="capabilities">Capability data of printer</param>
        /// <param name="modelInitialization">IniFile data of the model</param>
        /// <param name="tabs">Current tabs</param>
        /// <returns>TabViewModel</returns>
        public TabViewModel From(Tab tab, Capabilities capabilities, int resolution, ModelInitialization modelInitialization, UpdateCheck updateCheck, IList<TabViewModel> tabs)
        {
            var panels = new List<IPanelViewModel>();

            string autoPowerOffValue = String.Empty;
            if (tabs != null)
            {
                // Reads the current AutoPowerOff choice from BasicTab's PowerSettings group; this
                // assumes BasicTab exists and every child there is a group box holding combo
                // boxes.
                var basicTab = tabs.FirstOrDefault(t => t.DisplayNameID == "BasicTab");
      
                foreach(IPanelViewModel panelViewModel in basicTab.Children)
                {
                    GroupBoxPanelViewModel groupBoxPanelViewModel = panelViewModel as GroupBoxPanelViewModel;
                    if(groupBoxPanelViewModel.DisplayNameID == "PowerSettings")
                    {
                        foreach (IPanelViewModel panelViewModel1 in groupBoxPanelViewModel.Children)
                        {
                            ComboBoxPanelViewModel comboBoxPanelViewModel = panelViewModel1 as ComboBoxPanelViewModel;
                            if(comboBoxPanelViewModel.DisplayNameID == "AutoPowerOff")
                            {
                                autoPowerOffValue = comboBoxPanelViewModel.SelectedOption.Name;
                            }
                        }
                    }
                }
            }

            var printerSettings = new List<KeyValuePair<string, Value>>();
            if(modelInitialization.Settings != null && modelInitialization.Settings.Options != null)
            {
                foreach (var option in modelInitialization?.Settings?.Options)
                {
                    // On this model line and in default mode, an ini AutoPowerOff other than "20"
                    // or "10" is replaced by the current choice when that is "20" or "10", else by
                    // "20"; ini values already "20" or "10" are kept.
                    if (option.Name == "AutoPowerOff" && SelectedInfo.IsLot6Model && updateCheck == UpdateCheck.Default && !string.IsNullOrEmpty(autoPowerOffValue) )
                    {
                        if(autoPowerOffValue == "20" || autoPowerOffValue == "10")
                        {
                            if(option.Value != "20" && option.Value != "10")
                            {
                                // Writes into the loaded ModelInitialization object itself, so the
                                // change is visible to later readers of it.
                                option.Value = autoPowerOffValue;
                            }
                        }
                        else
                        {
                            if (option.Value != "20" && option.Value != "10")
                            {
                                option.Value = "20";
                            }
                        }                       
                    }
                    var keyValue = new KeyValuePair<string, Value>(option.Name, option.Value);
                    printerSettings.Add(keyValue);
                }
            }

            foreach (var panel in tab.Children)
            {
                var viewModel = PanelViewModel.CreatePanel(panel, capabilities, resolution, printerSettings);
                if (viewModel != null)
                {
                    panels.Add(viewModel);
                }
            }

            // The disable flag is computed after the panels are built, from the ini data rather
            // than the current printer settings.
            bool disableCheck = SetDisableCheck(tab, modelInitialization, updateCheck);

            return new TabViewModel(tab.Name, panels, disableCheck);
        }

        /// <summary>
        /// To set DisableCheck for tabs
        /// </summary>
        /// <param name="tab">YAML tab setting to be fetched from YAML configuration file.</param>
        /// <param name="modelInitialization">IniFile tab to be fetched from INI configuration file.</param>
        /// <param name="updateCheck">Enum to determine if there is a change in mode of driver setting tool.</param>
        /// <returns>Disable check whether user to interact with device or not in driver setting tool. True: Disable interaction. False: Enable interaction.</returns>
        private static bool SetDisableCheck(Tab tab, ModelInitialization modelInitialization, UpdateCheck updateCheck)
        {
            // Starts disabled so any unmatched path leaves the tab unapplied.
            bool disableCheck = true;
            if (updateCheck == UpdateCheck.Default)
            {
                // For backward compatibility when DisableChecks does not exist means users do not launch new drivers setting tool in current version.
                // This situation can be occurred with given conditions. (1) USB driver setting tool has been launched (2) Changing to Network (3) Update driver to latest version. 
                // Settings.ini(output driver), Settings.inz(file management driver), Settings.inx(framework driver) write to sub-folder of "ddst" CSIDL_COMMON_DOCUMENTS.
                // Settings.ini is existed so settings are retrieved from this file.
                // Settings.inz is existed so settings are retrieved from this file.
                // Settings.inx may existed. Settings.inx does not contain DisableChecks so retrieved from ini file.
                if (modelInitialization.DisableChecks == null)
                {
                    // Enable all check techique because users already use new driver setting software but ddst folder is not deleted.
                    disableCheck = (tab.Name == "BasicTab") ? false : true;
                }
                else
                {
                    // New configureation comparision technique or empty sub-folder under ddst because settings were not registry and uninstalled previous drivers
                    // Settings.ini(output driver), Settings.inz(file management driver), Settings.inx(framework driver) were deleted.
                    // In this situation, we should use disablecheck technique.
                    disableCheck = modelInitialization.DisableChecks.Tabs.Where(x => x.Name == tab.Name).FirstOrDefault() == null ? false : modelInitialization.DisableChecks.Tabs.Where(x => x.Name == tab.Name).FirstOrDefault().DisableCheck;
                    
                    // Normal situation is (1) Driver has been installed. ddst folder and settings were existed (2) Uninstall adn install new drivers but settings were registry and sub-folder under ddst is not delete.
                    // In this situation, Settings.ini(output driver), Settings.inz(file management driver), Settings.inx(framework driver) were not delete but disable checks logic can be applied.
                    if (tab.Name == "BasicTab")
                    {
                        // If every listed tab is disabled, BasicTab is still enabled so at least
                        // one tab applies; an empty list counts as all disabled.
                        if (modelInitialization.DisableChecks.Tabs.Where(x => x.DisableCheck == false).Count() == 0)
                        {
                            disableCheck = false;
                        }
                    }
                }
            }
            else
            {
                // Outside default mode, only BasicTab is enabled.
                disableCheck = (tab.Name == "BasicTab") ? false : true;
            }
            return disableCheck;
        }

        /// <summary>
        /// To determine enable or disable configuration comparison.
        /// </summary>
        private bool IsDisableCheck(UpdateCheck isCheckDefault, string tabName)
        {
            if (isCheckDefault == UpdateCheck.Default)
            {
                // In default mode every tab except BasicTab is disabled; otherwise all tabs are
                // enabled.
                return tabName != "BasicTab";
            }
            else
            {
                return false;
            }
        }
    }
}
