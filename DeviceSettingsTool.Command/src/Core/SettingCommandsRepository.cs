/*
 * Builds a setting command from its name through reflection; unmatched names return null.
 */
using System;

namespace DeviceSettingsTool.Command.Core
{
    public class SettingCommandsRepository
    {
        private Type _criterion;
        public SettingCommandsRepository()
        {
            _criterion = typeof(SettingCommands.SettingCommandsCriterion);
        }

        public ISettingCommand Find(string name)
        {
            var found = Type.GetType(_criterion.Namespace + "." + name + "Command");
            if (found == null)
            {
                return null;
            }
            // A type that exists but doesn't implement ISettingCommand also yields null, through
            // as.
            return Activator.CreateInstance(found) as ISettingCommand;
        }
    }
}
