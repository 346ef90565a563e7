/*
 * Returns a fixed sequence identical to PrintUnitSettingsCommand's, as one shared array.
 */
namespace DeviceSettingsTool.Command.FunctionCommands
{
    public class PrintDeviceInformationCommand : IFunctionCommand
    {
        private static byte[] _command = new byte[] { 0x1B, 0x69, 0x55, 0x4E };
        public byte[] InvokeCommand() => _command;
    }
}
