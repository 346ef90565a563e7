/*
 * Reads the Windows system default locale through kernel32 and turns its LCID into a CultureInfo,
 * which can differ from the user's current culture.
 */
using System.Globalization;
using System.Runtime.InteropServices;

namespace DeviceSettingsTool.App.Models
{
    public class GetLocale
    {
        static class NativeMethods
        {
            [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
            internal static extern int GetSystemDefaultLCID();
        }

        // システム環境のロケール設定を取得する
        public static CultureInfo GetSystemLocale()
        {
            // システム環境のロケールを表す LCID 値を取得
            int lcid = NativeMethods.GetSystemDefaultLCID();

            // LCID 値から CultureInfo を生成して返却
            return new CultureInfo(lcid);
        }

    }
}
