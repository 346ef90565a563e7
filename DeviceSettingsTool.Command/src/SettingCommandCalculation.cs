/*
 * Splits an integer into two little-endian bytes, and joins two such bytes back into a signed
 * 16-bit result.
 */
namespace DeviceSettingsTool.Command
{
    /// <summary>
    /// 値の計算を行うユーティリティクラス。
    /// </summary>
    public static class SettingCommandCalculation
    {
        /// <summary>
        /// int型の値を、Lo値とHi値に分ける。
        /// </summary>
        /// <param name="intValue"></param>
        /// <returns>下位8ビット、上位8ビットの値。</returns>
        public static byte[] ConvertIntIntoLoHi(int intValue)
        {
            // Only bits 0 to 15 are kept, low byte first: 300 gives {0x2C, 0x01}, and 65836 gives
            // the same pair because bit 16 is dropped.
            return new byte[] { (byte)(intValue & 0xFF), (byte)((intValue >> 8) & 0xFF) };
        }

        /// <summary>
        /// Lo値とHi値をint型の値に合成する。
        /// </summary>
        /// <param name="loByteValue">下位8ビットの値。</param>
        /// <param name="hiByteValue">上位8ビットの値。</param>
        /// <returns>int型の値。</returns>
        public static int ConvertLoHiIntoInt(byte loByteValue, byte hiByteValue)
        {
            // The short cast makes the result signed: 0x2C, 0x01 gives 300, but 0xFF, 0xFF gives
            // -1, not 65535.
            return (short)(loByteValue | hiByteValue << 8);
        }
    }
}
