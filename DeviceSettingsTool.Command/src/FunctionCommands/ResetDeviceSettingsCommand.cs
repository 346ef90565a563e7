/*
 * Returns a shared fixed four-byte sequence; callers must not modify it.
 */
namespace DeviceSettingsTool.Command.FunctionCommands
{
    internal class ResetDeviceSettingsCommand : IFunctionCommand
    {
        private static byte[] _command = new byte[] { 0x1B, 0x69, 0x55, 0x5a };
        public byte[] InvokeCommand() => _command;
    }
}
