using System.Collections.Generic;
using ReactiveUI;
using DeviceSettingsTool.App.Models.Configurations.UI;

namespace DeviceSettingsTool.App.ViewModels
{
    /// <summary>
    /// Common base for panels that can report their edited values as setting key/value pairs.
    /// </summary>
    public abstract class PanelViewModelBase : ReactiveObject, IPanelViewModel, IConfigurationAggregatable
    {
        /// <summary>
        /// When the flag is false, implementations may return only some settings rather than every
        /// one.
        /// </summary>
        public abstract IEnumerable<KeyValuePair<string, Command.Value>> AggregateConfigurations(bool isAllSettings);

        /// <summary>
        /// A panel has no disable check of its own; only tabs have one.
        /// </summary>
        public KeyValuePair<string, bool> AggregateDisableCheck()
        {
            return new KeyValuePair<string, bool>("", false);
        }

        /// <summary>
        /// A panel's settings always apply; whether they are sent is decided by its tab.
        /// </summary>
        public bool IsApplySettings()
        {
            return true;
        }
    }
}
