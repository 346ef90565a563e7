/*
 * Model identifiers with explicit values between 0x45 and 0x72; 0x49–0x53, 0x5B–0x60 and 0x6C have
 * no member, so casting an arbitrary number may give an unnamed value, for which Enum.IsDefined
 * returns false.
 */
namespace DeviceSettingsTool.Command
{
    public enum ModelCode
    {
        Code_E = 0x45,
        Code_F = 0x46,
        Code_G = 0x47,
        Code_H = 0x48,
        Code_T = 0x54,
        Code_U = 0x55,
        Code_V = 0x56,
        Code_W = 0x57,
        Code_X = 0x58,
        Code_Y = 0x59,
        Code_Z = 0x5A,
        Code_a = 0x61,
        Code_b = 0x62,
        Code_c = 0x63,
        Code_d = 0x64,
        Code_e = 0x65,
        Code_f = 0x66,
        Code_g = 0x67,
        Code_h = 0x68,
        Code_i = 0x69,
        Code_j = 0x6A,
        Code_k = 0x6B,
        Code_m = 0x6D,
        Code_n = 0x6E,
        Code_o = 0x6F,
        Code_p = 0x70,
        Code_q = 0x71,
        Code_r = 0x72
    }
}
