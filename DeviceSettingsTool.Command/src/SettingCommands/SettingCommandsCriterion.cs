/*
 * Empty marker; SettingCommandsRepository reads its namespace to form type names.
 */
namespace DeviceSettingsTool.Command.SettingCommands
{
    internal class SettingCommandsCriterion {}
}
