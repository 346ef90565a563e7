/*
 * Two named codes, each fitting in one byte, listed in descending order.
 */
namespace DeviceSettingsTool.Command
{
    public enum SeriesCode
    {
        Code_RJ3A = 0x37,
        Code_TD2A = 0x35,
    }
}
