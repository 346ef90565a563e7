/*
 * Contract for producing the raw bytes that invoke a device function.
 */
namespace DeviceSettingsTool.Command {

    public interface IFunctionCommand {

        byte[] InvokeCommand();

    }
}
