/*
 * Declares no members, so an instance carries no data.
 */
namespace DeviceSettingsTool.Command.DeviceSettings
{
    public class CheckPrintHeadResponse
    {

    }
}
