/*
 * Resolves an IDataCommand by name through reflection, creating a new instance on every call.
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
            // "PrintingHistory" becomes
            // DeviceSettingsTool.Command.DataCommands.PrintingHistoryCommand, and only the calling
            // assembly and the core library are searched for it.
            var type = Type.GetType(_criterion.Namespace + "." + name + "Command");
            if (type == null)
            {
                return null;
            }

            return Activator.CreateInstance(type) as IDataCommand;
        }
    }
}
