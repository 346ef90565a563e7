/*
 * Represents a read-only text panel whose ID and shown text both come from the panel name.
 */
using System.Collections.Generic;
using DeviceSettingsTool.App.Models.Configurations;
using DeviceSettingsTool.App.Models.Configurations.UI;
using DeviceSettingsTool.Command;

namespace DeviceSettingsTool.App.ViewModels
{
    public class TextBlockPanelViewModel : PanelViewModelBase
    {
        /// <summary>
        /// The parameterless constructor fills both values with fixed placeholder text.
        /// </summary>
        public TextBlockPanelViewModel() : this(displayNameID:"Default display id", name:"Default name") { }

        public TextBlockPanelViewModel(string displayNameID, string name)
        {
            DisplayNameID = displayNameID;
            Name = name;
        }

        public string DisplayNameID { get; }
        public string Name { get; }

        /// <summary>
        /// Always yields one pair with an empty key and an empty value, whatever isAllSettings is,
        /// so a text panel adds no named setting.
        /// </summary>
        public override IEnumerable<KeyValuePair<string, Value>> AggregateConfigurations(bool isAllSettings = false)
        {
            return new List<KeyValuePair<string, Value>>
            {
                new KeyValuePair<string, Value>("", "")
            };
        }

        public static TextBlockPanelViewModel From(Panel panel)
        {
            return new TextBlockPanelViewModel(panel.Name, panel.Name);
        }
    }
}
