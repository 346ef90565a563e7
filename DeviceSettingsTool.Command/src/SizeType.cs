/*
 * Fixed is 0 and Variable is 1; ViewingPresetTemplatesCommand reports Fixed.
 */
namespace DeviceSettingsTool.Command
{
    public enum SizeType
    {
        Fixed,
        Variable
    }
}
