/*
 * Fixed ten-byte test-print sequence; the three test-print commands differ only at index 8.
 */
namespace DeviceSettingsTool.Command.FunctionCommands
{
    public class TestPrintForFullCutAdjustmentCommand : IFunctionCommand
    {
        private static byte[] _command = new byte[] { 0x1B, 0x69, 0x11, 0x43, 0x42, 0x01, 0x02, 0x00, 0x22, 0x00 };
        public byte[] InvokeCommand() => _command;
    }
}
