/*
 * Returns one shared static delete sequence, identical to PrintingHistoryCommand's delete bytes.
 */
namespace DeviceSettingsTool.Command.FunctionCommands
{
    internal class DeletePrintLogCommand : IFunctionCommand
    {
        private static byte[] _command = new byte[] { 0x1B, 0x69, 0x58, 0x67, 0x32, 0x02, 0x00, 0x00, 0x01 };
        public byte[] InvokeCommand() => _command;
    }
}
