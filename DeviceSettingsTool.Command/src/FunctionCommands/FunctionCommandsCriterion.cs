/*
 * Empty marker whose namespace FunctionCommandsRepository uses to build lookup names.
 */
namespace DeviceSettingsTool.Command.FunctionCommands
{
    internal class FunctionCommandsCriterion {}
}
