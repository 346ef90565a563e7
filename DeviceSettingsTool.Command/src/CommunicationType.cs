/*
 * Connection kinds with implicit values 0 to 4 in declaration order; NONE names a model with no
 * connection, which AirplaneModeCommand rejects.
 */
namespace DeviceSettingsTool.Command
{
    public enum CommunicationType
    {
        USBOnly,
        BTH,
        WLAN,
        BTHWLAN,
        NONE
    }
}
