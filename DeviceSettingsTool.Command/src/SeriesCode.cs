/*
 * Two series identifiers with explicit values 0x35 and 0x37; no member has 0x36.
 */
namespace DeviceSettingsTool.Command
{
    public enum SeriesCode
    {
        Code_TD2A = 0x35,
        Code_RJ3A = 0x37,
    }
}
