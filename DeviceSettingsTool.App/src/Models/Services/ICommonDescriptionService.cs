/*
 * Gives read-only access to the loaded CommonDescription, which CommonDescriptionComponent
 * implements.
 */
using DeviceSettingsTool.App.Models.Configurations;

namespace DeviceSettingsTool.App.Models.Services
{
    public interface ICommonDescriptionService
    {
        CommonDescription GetVersionDescription();
    }
}
