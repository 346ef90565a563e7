/*
 * Defines two function identifiers, Export and SaveCommand, for the view model components.
 */
using System.Reactive.Linq;
using DeviceSettingsTool.App.Models.Configurations;
using DeviceSettingsTool.Command;
using System.Windows;

namespace DeviceSettingsTool.App.ViewModels.Components
{
    public enum FunctionName
    {
        Export,
        SaveCommand
    }
}
