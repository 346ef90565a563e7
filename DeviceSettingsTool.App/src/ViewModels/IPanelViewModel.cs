using System.Collections.Generic;
using DeviceSettingsTool.Command;

namespace DeviceSettingsTool.App.ViewModels
{
    /// <summary>
    /// A panel shown in a tab, a group box or under a combo box; it reports its edited values as
    /// setting key/value pairs.
    /// </summary>
    public interface IPanelViewModel
    {
        IEnumerable<KeyValuePair<string, Value>> AggregateConfigurations(bool isAllSettings);
    }
}
