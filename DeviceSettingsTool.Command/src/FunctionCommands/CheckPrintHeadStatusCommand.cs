/*
 * Supplies a fixed print-head check byte sequence; every call returns the same shared array.
 */
namespace DeviceSettingsTool.Command.FunctionCommands
{
    public class CheckPrintHeadStatusCommand : IFunctionCommand
    {
        private static byte[] _command = new byte[] { 0x1B, 0x69, 0x55, 0x48, 0x00 };
        public byte[] InvokeCommand() => _command;
    }
}
