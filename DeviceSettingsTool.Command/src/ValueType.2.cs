/*
 * Value kinds, ranging from Null through numeric and text forms to raw bytes.
 */
namespace DeviceSettingsTool.Command {

    public enum ValueType {
        Null,
        Integer,
        Float,
        String,
        Bytes,
    }
}
