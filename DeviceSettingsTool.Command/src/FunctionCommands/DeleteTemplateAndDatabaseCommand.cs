/*
 * Returns a fixed four-byte sequence; every call yields the same shared array.
 */
namespace DeviceSettingsTool.Command.FunctionCommands
{
    public class DeleteTemplateAndDatabaseCommand : IFunctionCommand
    {
        private static byte[] _command = new byte[] { 0x1B, 0x69, 0x55, 0x59 };
        public byte[] InvokeCommand() => _command;
    }
}
