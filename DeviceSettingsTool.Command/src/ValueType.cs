/*
 * Numbered 0 to 4; inside this namespace it hides System.ValueType.
 */
namespace DeviceSettingsTool.Command
{
    public enum ValueType
    {
        Null,
        Integer,
        Float,
        String,
        Bytes
    }
}
