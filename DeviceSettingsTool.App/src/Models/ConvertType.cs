namespace DeviceSettingsTool.App.Models
{
    /// <summary>
    /// コンバータ
    /// </summary>
    public static class ConvertType
    {
        /// <summary>
        /// 文字列から、L7 Studio用の値（0,1）に変換
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public static string BoolToString(bool b)
        {
            // Any true value maps to "1" and false to "0".
            if(b) return "1";
            else return "0";
        }
        /// <summary>
        /// L7 Studio用の値（文字列）から、Bool型に変換
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool StringToBool(string str)
        {
            // Only the exact string "1" is true; null, "0", " 1" or any other text gives false.
            if (str == "1") return true;
            else return false;
        }
    }
}
