/*
 * An empty class; its instances carry no fields or behavior.
 */
namespace DeviceSettingsTool.Command.DeviceSettings
{
    public class FetchSettingsResponse
    {

    }
}
