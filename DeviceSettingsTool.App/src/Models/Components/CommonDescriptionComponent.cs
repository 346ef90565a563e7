/*
 * Loads a single common.yml from a config directory into CommonDescription with YamlDotNet and
 * returns that object through GetVersionDescription. LoadConfig must run first, because until then
 * the getter returns null.
 */
using System.IO;
using YamlDotNet.Serialization;
using DeviceSettingsTool.App.Exceptions;
using DeviceSettingsTool.App.Models.Services;
using DeviceSettingsTool.App.Models.Configurations;

namespace DeviceSettingsTool.App.Models.Components
{
    public class CommonDescriptionComponent : ICommonDescriptionService
    {
        public CommonDescriptionComponent()
        {
        }

        public CommonDescription CommonDescription { get; set; }

        public bool LoadConfig(string configDir)
        {
            using (var input = new StreamReader(configDir + @"\common.yml"))
            {
                var deserializer = new Deserializer();
                try
                {
                    CommonDescription = deserializer.Deserialize<CommonDescription>(input);
                }
                catch
                {
                    // noop
                }
            }
            // A missing file throws from the StreamReader constructor, outside the try. A
            // swallowed parse error keeps the previous value, so a failed reload after a good load
            // still returns true.
            if (CommonDescription == null)
            {
                throw new ConfigFileLoadException("Invalid Format");
            }
            return true;
        }

        public CommonDescription GetVersionDescription()
        {
            return CommonDescription;
        }
    }
}
