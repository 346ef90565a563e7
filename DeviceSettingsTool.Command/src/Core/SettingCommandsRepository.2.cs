/*
 * Resolves setting commands by name: appends "Command", qualifies it with
 * SettingCommandsCriterion's namespace and instantiates the type through reflection, or returns
 * null.
 */
using System;

using DeviceSettingsTool.Command.SettingCommands;

namespace DeviceSettingsTool.Command.Core {
    public class SettingCommandsRepository {

        private Type _criterion;

        // ------------------------------------------------------------------

        public SettingCommandsRepository() {
            _criterion = typeof(SettingCommandsCriterion);
        }

        // ------------------------------------------------------------------

        public ISettingCommand Find(string name) {

            var type = Type.GetType(_criterion.Namespace + "." + name + "Command");
            if(type == null) {
                return null;
            }

            // Returns null when the type exists but does not implement ISettingCommand;
            // CreateInstance needs a parameterless constructor.
            return Activator.CreateInstance(type) as ISettingCommand;
        }

    }
}
