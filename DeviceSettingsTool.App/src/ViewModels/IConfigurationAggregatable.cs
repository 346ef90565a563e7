/*
 * Lets an implementer supply its settings as name/Value pairs, either all or a subset, plus one
 * named disable-check flag.
 */
using System.Collections.Generic;
using DeviceSettingsTool.Command;

namespace DeviceSettingsTool.App.ViewModels
{
    public interface IConfigurationAggregatable
    {
        IEnumerable<KeyValuePair<string, Value>> AggregateConfigurations(bool isAllSettings);

        KeyValuePair<string, bool> AggregateDisableCheck();

        bool IsApplySettings();
    }
}
