/*
 * Creates a data command by name through reflection, and returns null when no matching type
 * exists.
 */
using System;

namespace DeviceSettingsTool.Command.Core
{
    public class DataCommandsRepository
    {
        private Type _criterion;
        public DataCommandsRepository()
        {
            _criterion = typeof(DataCommands.DataCommandsCriterion);
        }

        public IDataCommand Find(string name)
        {
            // The name "PrintingHistory" becomes
            // DeviceSettingsTool.Command.DataCommands.PrintingHistoryCommand; matching is
            // case-sensitive.
            var found = Type.GetType(_criterion.Namespace + "." + name + "Command");
            if (found == null)
            {
                return null;
            }
            return Activator.CreateInstance(found) as IDataCommand;
        }
    }
}
