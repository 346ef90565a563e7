/*
 * Internal command whose bytes exactly match PrintDeviceInformationCommand's; the returned array
 * is shared.
 */
namespace DeviceSettingsTool.Command.FunctionCommands
{
    internal class PrintUnitSettingsCommand : IFunctionCommand
    {
        private static byte[] _command = new byte[] { 0x1B, 0x69, 0x55, 0x4E };
        public byte[] InvokeCommand() => _command;
    }
}
