/*
 * Collects printer model descriptions from every .yml file in a config directory. A Printer is
 * matched to a description by comparing its DriverName with each description's Name, and the first
 * match wins when names repeat. LoadConfig must succeed before IsSuppotedPrinter or
 * FindModelDescription, because both read ModelDescriptions, which is null until then.
 */
using System.Linq;
using System.Collections.Generic;
using System.IO;
using YamlDotNet.Serialization;

using DeviceSettingsTool.App.Exceptions;
using DeviceSettingsTool.App.Models.Services;
using DeviceSettingsTool.App.Models.Configurations;

namespace DeviceSettingsTool.App.Models.Components
{
    public class ModelDescriptionComponent : IModelDescriptionService
    {
        public ModelDescriptionComponent()
        {
        }

        public IList<ModelDescription> ModelDescriptions { get; set; }

        public bool IsSuppotedPrinter(Printer printer)
        {
            // The comparison is ordinal and case-sensitive, so "ModelX" and "modelx" do not match.
            return ModelDescriptions.Any(dd => dd.Name == printer.DriverName);
        }

        public ModelDescription FindModelDescription(Printer printer)
        {
            return ModelDescriptions.FirstOrDefault(dd => dd.Name == printer.DriverName);
        }

        /// <summary>
        /// Unparsable and empty files are skipped. It throws only when none load, so at least one
        /// description exists after a successful return.
        /// </summary>
        public int LoadConfig(string configDir)
        {
            var list = new List<ModelDescription>();

            var paths = Directory.EnumerateFiles(configDir, "*.yml");
            foreach (var path in paths)
            {
                // Only parse errors are caught. A file that cannot be opened throws out of the
                // loop and aborts the whole load.
                using (StreamReader reader = new StreamReader(path))
                {
                    var deserializer = new Deserializer();
                    try
                    {
                        var dd = deserializer.Deserialize<ModelDescription>(reader);
                        if (dd != null)
                        {
                            list.Add(dd);
                        }
                    }
                    catch
                    {
                        // noop
                    }
                }
            }
            // Throwing before the assignment keeps the list from an earlier successful load in
            // place.
            if(list.Count == 0)
            {
                throw new ConfigFileLoadException("No config file loaded");
            }
            ModelDescriptions = list;
            return list.Count;
        }
    }
}
