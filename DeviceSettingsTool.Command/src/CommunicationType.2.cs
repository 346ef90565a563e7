/*
 * Named set of communication modes, starting with USB-only.
 */
namespace DeviceSettingsTool.Command {

    public enum CommunicationType {
        USBOnly,
        BTH,
        WLAN,
        BTHWLAN,
    }
}
