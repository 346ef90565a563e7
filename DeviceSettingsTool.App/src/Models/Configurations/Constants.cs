/*
 * Integer constants: parameter bytes before data bytes, and maximum feed, function and menu key
 * file sizes.
 */
namespace DeviceSettingsTool.App.Models.Configurations
{
    internal static class Constants
    {
        public const int ParamBytesBeforeDataBytes = 2;
        public const int MaxFeedKeyFileSize = 256;
        public const int MaxFunctionKeyFileSize = 128;
        public const int MaxMenuKeyFileSize = 128;
    }
}
