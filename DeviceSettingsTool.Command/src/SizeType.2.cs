/*
 * Marks a setting's size as fixed or variable, as exposed by ISettingCommand.SizeType.
 */
namespace DeviceSettingsTool.Command {

    public enum SizeType {
        Fixed,
        Variable,
    }
}
