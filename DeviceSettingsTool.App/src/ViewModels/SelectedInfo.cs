/*
 * Shares the selected printer and a model flag as process-wide static properties.
 */
using DeviceSettingsTool.App.Models;
using YamlDotNet.Serialization;

namespace DeviceSettingsTool.App.ViewModels
{
    public static class SelectedInfo
    {
        public static Printer SelectedPrinter { get; set; }
        public static bool IsLot6Model { get; set; }

    }
}
