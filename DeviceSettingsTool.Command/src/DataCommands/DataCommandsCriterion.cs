/*
 * Empty marker; DataCommandsRepository reads its namespace to build type names.
 */
namespace DeviceSettingsTool.Command.DataCommands
{
    internal class DataCommandsCriterion {}
}
