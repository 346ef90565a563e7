/*
 * Single-method contract that returns the fixed byte sequence for one device action.
 */
namespace DeviceSettingsTool.Command
{
    public interface IFunctionCommand
    {
        byte[] InvokeCommand();
    }
}
