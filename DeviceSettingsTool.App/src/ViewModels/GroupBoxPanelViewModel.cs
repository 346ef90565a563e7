/*
 * Groups child panels under one caption. From builds each child through PanelViewModel.CreatePanel
 * and drops children that come back null. AggregateConfigurations flattens all children's
 * key/value pairs, recursing through nested groups, and passes the isAllSettings flag down
 * unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.App.Models.Configurations.Capability;
using DeviceSettingsTool.App.Models.Configurations.UI;
using DeviceSettingsTool.Command;
using ReactiveUI;

namespace DeviceSettingsTool.App.ViewModels
{
    public class GroupBoxPanelViewModel : PanelViewModelBase
    {
        public GroupBoxPanelViewModel() : this("", Enumerable.Empty<IPanelViewModel>()){ }
        public GroupBoxPanelViewModel(string displayNameID, IEnumerable<IPanelViewModel> children)
        {
            DisplayNameID = displayNameID;
            Children = new ReactiveList<IPanelViewModel>(children);
        }

        public string DisplayNameID { get; }

        public IReactiveList<IPanelViewModel> Children { get; }

        /// <summary>
        /// Pairs whose key is an empty string are filtered out, so children can emit blank keys
        /// without them reaching the result.
        /// </summary>
        public override IEnumerable<KeyValuePair<string, Value>> AggregateConfigurations(bool isAllSettings)
        {
            return Children
                .SelectMany(child => child.AggregateConfigurations(isAllSettings), (child, keyvalue) => new { child, keyvalue })
                .Where(a => a.keyvalue.Key != "")
                .Select(a => a.keyvalue);
        }
        public static GroupBoxPanelViewModel From(Panel panel, Capabilities capabilities, int resolution, List<KeyValuePair<string, Value>> printerSettings)
        {
            var children = new List<IPanelViewModel>();
            foreach (var child in panel.Children)
            {
                var childViewModel = PanelViewModel.CreatePanel(child, capabilities, resolution, printerSettings);
                // A null child, one whose capability data was missing, is left out, so the group
                // shows only the panels that could be built.
                if (childViewModel != null) { children.Add(childViewModel); }
            }
            return new GroupBoxPanelViewModel(panel.Name, children);
        }
    }
}
