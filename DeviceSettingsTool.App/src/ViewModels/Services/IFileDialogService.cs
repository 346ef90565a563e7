/*
 * Declares file dialog interactions, each filtered by a list of file type options: picking a file
 * path, choosing an output path, and saving a driver's disable checks and settings to a chosen
 * file.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Reactive.Linq;
using DeviceSettingsTool.App.Models.Services;
using DeviceSettingsTool.Command;
using DeviceSettingsTool.App.Models.Configurations;

namespace DeviceSettingsTool.App.ViewModels.Services
{
#pragma warning disable 1591

    public interface IFileDialogService
    {
        string PickFileWithDialog(IReadOnlyList<string> fileTypeOptions);

        bool SaveFileWithDialog(IReadOnlyList<string> fileTypeOptions, string outputName, string driverName, IEnumerable<KeyValuePair<string, bool>> disableChecks, IEnumerable<KeyValuePair<string, Value>> settings);

        string GetPathWithDialog(IReadOnlyList<string> fileTypeOptions, string outputName);
    }

#pragma warning restore 1591
}
