/*
 * Declares a dialog that takes labelled checkbox states as name/bool pairs and returns pairs of
 * the same shape.
 */
using System.Collections.Generic;
using System.Reactive.Linq;
using DeviceSettingsTool.App.Models.Configurations;
using DeviceSettingsTool.Command;
using DeviceSettingsTool.App.Models.Services;
using System.Windows;

namespace DeviceSettingsTool.App.ViewModels.Services
{
    public interface ICheckBoxListDialogService
    {
        IEnumerable<KeyValuePair<string, bool>> DisplayDialog(IEnumerable<KeyValuePair<string, bool>> checkBoxList);
    }
}
