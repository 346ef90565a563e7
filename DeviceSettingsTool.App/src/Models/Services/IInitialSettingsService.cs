/*
 * Declares reading the start-up settings and writing back the fetch-error flag and dialog path.
 */
using DeviceSettingsTool.App.Models.Configurations;

namespace DeviceSettingsTool.App.Models.Services
{
    public interface IInitialSettingsService
    {
        InitialSettings GetInitialSettings();
        bool WriteConfig(bool doNotShowFetchErrorAtStartup, string fileDialogPath, string appDatadDir);
    }
}
