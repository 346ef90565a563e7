/*
 * Builds a drop-down panel view model whose selected option decides whether its nested child
 * panels are enabled and whether their settings are reported. The static From factory finds the
 * panel's feature in the capabilities, picks the current option from printer settings or the
 * feature default, and builds the children through PanelViewModel.CreatePanel. Setting
 * SelectedOption re-runs the enable pass over the children. AggregateConfigurations returns this
 * panel's own pair first, then the children's pairs when they apply.
 */
using DeviceSettingsTool.App.Models.Configurations.Capability;
using DeviceSettingsTool.App.Models.Configurations.UI;
using DeviceSettingsTool.Command;
using ReactiveUI;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.App.ViewModels
{
    public class ComboBoxWithChildViewModel : PanelViewModelBase
    {
        public ComboBoxWithChildViewModel()
        {
        }

        public ComboBoxWithChildViewModel(string pDisplayNameID, string pName, IEnumerable<ComboBoxItemViewModel> pOptions, ComboBoxItemViewModel pDefaultOption, IEnumerable<IPanelViewModel> pChildren)
        {
            DisplayNameID = pDisplayNameID;
            Name = pName;
            Options = new ReactiveList<ComboBoxItemViewModel>(pOptions);
            SelectedOption = pDefaultOption;

            if (pChildren != null)
            {
                Children = new ReactiveList<IPanelViewModel>(pChildren);
                ControlChildren();
            }
        }

        public string DisplayNameID { get; }
        public string Name { get; }
        public IReactiveList<ComboBoxItemViewModel> Options { get; }

        private ComboBoxItemViewModel _selectedOption;
        public ComboBoxItemViewModel SelectedOption { get { return _selectedOption; } set { this.RaiseAndSetIfChanged(ref _selectedOption, value); if (Children != null) ControlChildren(); } }

        public override IEnumerable<KeyValuePair<string, Value>> AggregateConfigurations(bool pIsAllSettings = false)
        {
            // The panel's own entry always comes first, keyed by Name with the selected option's
            // name as its value.
            var list = new List<KeyValuePair<string, Value>>() { new KeyValuePair<string, Value>(Name, SelectedOption.Name) };

            if (pIsAllSettings || IsEnableChildControl(SelectedOption.Name))
            {
                if (Children != null)
                {
                    // pIsAllSettings is passed down so nested panels report in the same mode, and
                    // child pairs whose key is empty are dropped.
                    foreach (var child in Children.SelectMany(child => child.AggregateConfigurations(pIsAllSettings), (child, keyvalue) => new { child, keyvalue }).Where(a => a.keyvalue.Key != "").Select(a => a.keyvalue).ToList())
                    {
                        list.Add(child);
                    }
                }
            }
            return list;
        }

        public IReactiveList<IPanelViewModel> Children { get; }

        private static bool IsEnableChildControl(string pStrSelectedOptionName)
        {
            // Only the exact, case-sensitive name "Off" disables the children; any other name,
            // null included, enables them.
            return "Off" == pStrSelectedOptionName ? false : true;
        }

        /// <summary>
        /// Only children that are ComboBoxPanelViewModel have IsEnabled changed; children of other
        /// types keep their state.
        /// </summary>
        private void ControlChildren()
        {
            bool isEnabled = IsEnableChildControl(SelectedOption.Name);
            foreach (var child in Children.ToList())
            {
                if (child is ComboBoxPanelViewModel)
                    (child as ComboBoxPanelViewModel).IsEnabled = isEnabled;
            }
        }

        public static ComboBoxWithChildViewModel From(Panel pObjPanel, Capabilities pObjCapabilities, int pIntResolution, List<KeyValuePair<string, Value>> pLstPrinterSettings)
        {
            string strName = pObjPanel.Name;

            var objFeature = pObjCapabilities.Features.FirstOrDefault(x => x.Name == strName);
            // When the capabilities have no feature with this panel's name, no panel is built and
            // the caller gets null.
            if (objFeature == null)
                return null;

            // The first constructor argument joins the feature name, an underscore and the option,
            // so feature "Duplex" with option "Off" gives "Duplex_Off".
            var lstOptions = objFeature.Options.Select(op => new ComboBoxItemViewModel(objFeature.Name + "_" + op, op)).ToList();

            ComboBoxItemViewModel objSelectedOption = null;
            if (pLstPrinterSettings != null)
            {
                foreach (var setting in pLstPrinterSettings)
                {
                    if (setting.Key == strName && !setting.Value.IsNull())
                    {
                        objSelectedOption = lstOptions.Find(opt => opt.Name == setting.Value);
                        break;
                    }
                }
            }
            if (objSelectedOption == null)
            {
                objSelectedOption = lstOptions.Find(opt => opt.Name == objFeature.Default);
            }

            List<IPanelViewModel> objChildren = null;
            if (pObjPanel.Children != null)
            {
                objChildren = new List<IPanelViewModel>();
                foreach (var childPanel in pObjPanel.Children)
                {
                    // Each child is built with the same capabilities, resolution and settings, and
                    // a null result is left out.
                    var vm = PanelViewModel.CreatePanel(childPanel, pObjCapabilities, pIntResolution, pLstPrinterSettings);
                    if (vm != null)
                        objChildren.Add(vm);
                }
            }

            // strName serves as both the display name ID and the setting key.
            return new ComboBoxWithChildViewModel(strName, strName, lstOptions, objSelectedOption, objChildren);
        }
    }
}
