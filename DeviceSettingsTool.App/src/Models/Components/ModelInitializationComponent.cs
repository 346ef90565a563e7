/*
 * Stores per-driver initialization settings as one YAML file per driver name in the app-data
 * folder. LoadConfig reads every such file except InitialSettings.yml into ModelInitializations,
 * and FindModelInitialization picks an entry by DriverName. ImportFile merges a user-chosen file
 * into that list in memory only. WriteConfig serializes one driver's tab check states and option
 * values to <driverName>.yml, and IsValidConfig reports whether an existing file holds settings
 * options.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using YamlDotNet.Serialization;
using DeviceSettingsTool.App.Models.Services;
using DeviceSettingsTool.App.Models.Configurations;
using DeviceSettingsTool.Command;
using DeviceSettingsTool.App.Exceptions;

namespace DeviceSettingsTool.App.Models.Components
{
    public class ModelInitializationComponent : IModelInitializationService
    {
        public ModelInitializationComponent()
        {
        }

        public IList<ModelInitialization> ModelInitializations { get; set; }

        public ModelInitialization FindModelInitialization(Printer printer)
        {
            if (ModelInitializations == null)
            {
                return null;
            }
            // The null-conditional tolerates null entries, which LoadConfig adds when a file
            // deserializes to nothing.
            return ModelInitializations.FirstOrDefault(dd => dd?.Name == printer.DriverName);
        }

        public int LoadConfig(string appDataDir)
        {
            var list = new List<ModelInitialization>();

            var paths = Directory.EnumerateFiles(appDataDir, "*.yml");
            foreach (var path in paths)
            {
                // The skip needs an exact string match. appDataDir must have no trailing
                // backslash, so that "C:\d" yields "C:\d\InitialSettings.yml" on both sides, and
                // the file name's casing on disk must match as well.
                if(path == appDataDir + @"\InitialSettings.yml")
                {
                    continue;
                }
                using (StreamReader reader = new StreamReader(path))
                {
                    var deserializer = new Deserializer();
                    try
                    {
                        var dd = deserializer.Deserialize<ModelInitialization>(reader);
                        // There is no null check here, so an empty file adds a null entry and
                        // counts toward the returned total.
                        list.Add(dd);
                    }
                    catch (Exception)
                    {
                        // noop
                    }
                }
            }
            // The list is replaced even when it is empty, because an empty directory is not an
            // error here.
            ModelInitializations = list;
            return list.Count;
        }

        public bool IsValidConfig(string appDataDir, string driverName)
        {
            // if doesn't exist, it's valid. overwrite
            string path = appDataDir + @"\" + driverName + ".yml";
            if (File.Exists(path))
            {
                using (StreamReader reader = new StreamReader(path))
                {
                    var deserializer = new Deserializer();
                    try
                    {
                        var dd = deserializer.Deserialize<ModelInitialization>(reader);
                        // A file is accepted only if Settings and its Options are present;
                        // DisableChecks is not checked.
                        if (dd?.Settings == null || dd?.Settings?.Options == null)
                        {
                            return false;
                        }
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                return true;
            }
            return true;
        }

        public bool ImportFile(string filePath, string driverName)
        {
            ModelInitialization dd = new ModelInitialization();
            using (StreamReader reader = new StreamReader(filePath))

            {
                var deserializer = new Deserializer();
                try
                {
                    dd = deserializer.Deserialize<ModelInitialization>(reader);
                }
                catch (Exception)
                {
                    throw new InvalidImportFileException();
                }
            }
            if (dd == null)
            {
                throw new InvalidImportFileException();
            }
            // Name must equal driverName exactly, so a file exported for another driver is refused
            // instead of being merged.
            if (dd.Name != driverName)
            {
                throw new WrongImportFileException();
            }
            // The first entry with the same Name is replaced in place, otherwise the file is
            // appended. ModelInitializations must already be set by LoadConfig, or Count throws on
            // null.
            for (int i = 0; i < ModelInitializations.Count(); i++)
            {
                if (ModelInitializations[i]?.Name == dd.Name)
                {
                    ModelInitializations[i] = dd;
                    return true;
                }
            }

            ModelInitializations.Add(dd);
            return true;
        }

        /// <summary>
        /// The output layout must match what the ModelInitialization deserializer reads: Name, then
        /// DisableChecks.Tabs, then Settings.Options. Values are written unquoted through ToString.
        /// I/O errors are swallowed, and false is returned for them.
        /// </summary>
        public bool WriteConfig(string driverName, IEnumerable<KeyValuePair<string, bool>> disableChecks,
            IEnumerable<KeyValuePair<string, Value>> settings, string appDataDir)
        {
            string path = appDataDir + @"\" + driverName + ".yml";
            try
            {
                using (StreamWriter writer = new StreamWriter(path))
                {
                    // Line endings are CRLF here, while InitialSettingsComponent writes LF, and
                    // YAML reads both. For example, a pair (BasicTab, true) becomes "  - Name:
                    // BasicTab" followed by "    DisableCheck: True".
                    writer.Write("Name: " + driverName + "\r\n");
                    writer.Write("DisableChecks: \r\n");
                    writer.Write("  Tabs:\r\n");
                    foreach (var c in disableChecks)
                    {
                        writer.Write("  - Name: " + c.Key + "\r\n");
                        writer.Write("    DisableCheck: " + c.Value.ToString() + "\r\n");
                    }
                    writer.Write("Settings:\r\n");
                    writer.Write("  Options:\r\n");
                    foreach (var setting in settings)
                    {
                        // Because of this skip, files written here never contain SetClock, so
                        // LoadConfig and ImportFile never read it back from them.
                        if (setting.Key == ID.SetClock)
                        {
                            continue; // this is a dummy setting for tab display
                        }
                        writer.Write("  - Name: " + setting.Key + "\r\n");
                        writer.Write("    Value: " + setting.Value.ToString() + "\r\n");
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
