/*
 * Named codes whose values all fit in one byte, listed in descending order. They are not
 * contiguous, so casting an arbitrary byte can give an unnamed value.
 */
namespace DeviceSettingsTool.Command
{
    public enum ModelCode
    {
        Code_i = 0x69,
        Code_h = 0x68,
        Code_g = 0x67,
        Code_f = 0x66,
        Code_e = 0x65,
        Code_d = 0x64,
        Code_c = 0x63,
        Code_b = 0x62,
        Code_a = 0x61,
        Code_Z = 0x5a,
        Code_Y = 0x59,
        Code_X = 0x58,
        Code_W = 0x57,
        Code_V = 0x56,
        Code_U = 0x55,
        Code_T = 0x54,
        Code_F = 0x46,
        Code_E = 0x45,
    }
}
