/*
 * Differs from the full-cut and half-cut test sequences only at index 8; the returned array is
 * shared.
 */
namespace DeviceSettingsTool.Command.FunctionCommands
{
    public class TestPrintForLengthAdjustmentCommand : IFunctionCommand
    {
        private static byte[] _command = new byte[] { 0x1B, 0x69, 0x11, 0x43, 0x42, 0x01, 0x02, 0x00, 0x20, 0x00 };
        public byte[] InvokeCommand() => _command;
    }
}
