/*
 * Internal command that returns a fixed four-byte sequence as one shared static array.
 */
namespace DeviceSettingsTool.Command.FunctionCommands
{
    internal class FactoryResetCommand : IFunctionCommand
    {
        private static byte[] _command = new byte[] { 0x1B, 0x69, 0x55, 0x69 };
        public byte[] InvokeCommand() => _command;
    }
}
