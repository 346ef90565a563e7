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
    }
}
