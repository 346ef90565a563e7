/*
 * Lists the kinds of settings panel controls. Members take implicit values 0 through 15 in
 * declaration order, so inserting one renumbers every later member.
 */
namespace DeviceSettingsTool.App.Models.Configurations.UI
{
    public enum PanelType
    {
        GroupBox,
        Separator,
        ComboBox,
        CheckBox,
        RadioButton,
        IntegerUpDown,
        FloatUpDown,
        TextWithSpin,
        TextField,
        FileBrowse,
        CheckBoxList,
        Password,
        DateTime,
        TextBlock,
        ComboBoxWithDateTime,
        ComboBoxWithChild,
    }
}
