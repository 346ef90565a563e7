/*
 * Defines which time field has focus and whether time is shown in 24- or 12-hour form, each member
 * with an explicit int value.
 */
using DeviceSettingsTool.App;
using DeviceSettingsTool.App.Models.Configurations;
using DeviceSettingsTool.Command;
using System.Reactive.Linq;

namespace DeviceSettingsTool.App.ViewModels
{
    public enum TimeFocus
    {
        Hour = 0,
        Minute = 1,
        Second = 2,
        AMPM = 3
    }

    public enum TimeFormat
    {
        Is24Hour = 0,
        Is12Hour = 1
    }
}
