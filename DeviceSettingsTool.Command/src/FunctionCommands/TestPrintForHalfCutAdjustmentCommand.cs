/*
 * Same ten bytes as the other test-print commands except at index 8; the array is shared.
 */
namespace DeviceSettingsTool.Command.FunctionCommands
{
    public class TestPrintForHalfCutAdjustmentCommand : IFunctionCommand
    {
        private static byte[] _command = new byte[] { 0x1B, 0x69, 0x11, 0x43, 0x42, 0x01, 0x02, 0x00, 0x24, 0x00 };
        public byte[] InvokeCommand() => _command;
    }
}
