/*
 * A marker class whose namespace alone tells DataCommandsRepository where to find command types.
 */
namespace DeviceSettingsTool.Command.DataCommands
{
    class DataCommandsCriterion
    {
        public DataCommandsCriterion() { }
    }
}
