/*
 * Has no fields or properties, so an instance carries no information.
 */
namespace DeviceSettingsTool.Command.DeviceSettings
{
    public class FetchSettingsResponse
    {
        public FetchSettingsResponse()
        {
        }
    }
}
