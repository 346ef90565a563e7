/*
 * Declares loading, validating, importing and writing per-driver model initialization config under
 * an app data directory, and finding the ModelInitialization for a printer.
 */
using System.Collections.Generic;
using DeviceSettingsTool.App.Models.Configurations;
using DeviceSettingsTool.Command;

namespace DeviceSettingsTool.App.Models.Services
{
    public interface IModelInitializationService
    {
        ModelInitialization FindModelInitialization(Printer printer);

        /// <summary>
        /// Writes the named driver's disable-check flags and settings together.
        /// </summary>
        bool WriteConfig(string driverName, IEnumerable<KeyValuePair<string, bool>> disableChecks, IEnumerable<KeyValuePair<string, Value>> settings, string appDataDir);

        bool ImportFile(string filePath, string driverName);

        int LoadConfig(string appDataDir);

        bool IsValidConfig(string appDataDir, string driverName);
    }
}
