/*
 * Connection kinds with implicit values 0 to 3 in declaration order.
 */
namespace DeviceSettingsTool.Command
{
    public enum CommunicationType
    {
        USBOnly,
        BTH,
        WLAN,
        BTHWLAN
    }
}
