/*
 * Has no members, so its instances hold no data.
 */
namespace DeviceSettingsTool.Command.DeviceSettings
{
    public class FetchPrintLogResponse
    {

    }
}
