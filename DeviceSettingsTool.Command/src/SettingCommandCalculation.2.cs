/*
 * Splits an int into a low and a high byte, and joins such a pair back into a signed 16-bit value.
 */
namespace DeviceSettingsTool.Command
{
    public static class SettingCommandCalculation
    {
        public static byte[] ConvertIntIntoLoHi(int intValue)
        {
            // Bits above the low 16 are dropped: 70000 (0x11170) gives { 0x70, 0x11 }.
            int loValue = (intValue >> 0) & 0xff;

            int hiValue = (intValue >> 8) & 0xff;

            return new byte[] { (byte)loValue, (byte)hiValue };
        }

        public static int ConvertLoHiIntoInt(byte loByteValue, byte hiByteValue)
        {
            // Shift binds tighter than OR, so this is lo | (hi << 8); the short cast sign-extends,
            // so lo 0x34, hi 0x12 gives 4660, but lo 0xFF, hi 0xFF gives -1, not 65535.
            return (short)(loByteValue | (0xff & hiByteValue) << 8);
        }
    }
}
