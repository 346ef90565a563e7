/*
 * Keeps two startup preferences, a fetch-error flag and the last file-dialog folder, in
 * InitialSettings.yml. The constructor and each failed load fall back to defaults: flag false,
 * folder the Personal special folder. GetInitialSettings rereads the file from the fixed
 * ApplicationData path on every call. LoadConfig and WriteConfig take the directory from the
 * caller.
 */
using System;
using System.IO;
using YamlDotNet.Serialization;
using DeviceSettingsTool.App.Exceptions;
using DeviceSettingsTool.App.Models.Services;
using DeviceSettingsTool.App.Models.Configurations;

namespace DeviceSettingsTool.App.Models.Components
{
    public class InitialSettingsComponent : IInitialSettingsService
    {
        public InitialSettingsComponent()
        {
            InitialSettings = new InitialSettings
            {
                DoNotShowFetchErrorAtStartup = false,
                FileDialogPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
            };
        }

        public InitialSettings InitialSettings { get; set; }

        public bool LoadConfig(string appDataDir)
        {
            string path = appDataDir + @"\InitialSettings.yml";
            // Any failure here, a missing file included, resets to the defaults and returns false
            // instead of throwing.
            try
            {
                using (StreamReader reader = new StreamReader(path))
                {
                    var deserializer = new Deserializer();
                    InitialSettings = deserializer.Deserialize<InitialSettings>(reader);
                }
            }
            catch (Exception)
            {
                InitialSettings = new InitialSettings
                {
                    DoNotShowFetchErrorAtStartup = false,
                    FileDialogPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
                };
                return false;
            }
            // Deserialize returns null for an empty document. A saved folder that no longer exists
            // is also rejected, so the folder handed out existed at load time.
            if (InitialSettings == null || !Directory.Exists(InitialSettings.FileDialogPath))
            {
                InitialSettings = new InitialSettings
                {
                    DoNotShowFetchErrorAtStartup = false,
                    FileDialogPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
                };
                return false;
            }
            return true;
        }

        public bool WriteConfig(bool doNotShowFetchErrorAtStartup, string fileDialogPath, string appDataDir)
        {
            string path = appDataDir + @"\InitialSettings.yml";
            // Creating the StreamWriter is outside the try, so a missing directory or a locked
            // file throws to the caller. Errors while writing are swallowed, and true is returned
            // regardless.
            using (StreamWriter writer = new StreamWriter(path))
            {
                try
                {
                    // The YAML is written by hand with LF endings. bool.ToString yields True or
                    // False, which the deserializer reads back, e.g.
                    // "DoNotShowFetchErrorAtStartup: True".
                    writer.Write("DoNotShowFetchErrorAtStartup: {0}\n", doNotShowFetchErrorAtStartup.ToString());
                    writer.Write("FileDialogPath: {0}\n", fileDialogPath);
                }
                catch
                {
                    // noop
                }
            }
            return true;
        }

        public InitialSettings GetInitialSettings()
        {
            string appDataDir = AppDataDirectory();
            LoadConfig(appDataDir);

            return InitialSettings;
        }
        /// <summary>
        /// This is the same relative folder as ID.AppDataDirectory, written out again as a literal,
        /// so the two must change together.
        /// </summary>
        private static string AppDataDirectory()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                @"ExampleVendor\DeviceSettingsTool");
        }
    }
}
