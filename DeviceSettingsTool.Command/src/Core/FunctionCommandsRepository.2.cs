/*
 * Finds function commands by name through reflection and returns a new instance on each call, or
 * null when no matching type exists.
 */
using System;

using DeviceSettingsTool.Command.FunctionCommands;

namespace DeviceSettingsTool.Command.Core {
    public class FunctionCommandsRepository {

        private Type _criterion;

        // ------------------------------------------------------------------

        public FunctionCommandsRepository() {
            _criterion = typeof(FunctionCommandsCriterion);
        }

        // ------------------------------------------------------------------

        public IFunctionCommand Find(string name) {

            // For name "Reset" this looks up ResetCommand in the criterion's namespace, searching
            // only the executing assembly and the core library.
            var type = Type.GetType(_criterion.Namespace + "." + name + "Command");
            if(type == null) {
                return null;
            }

            return Activator.CreateInstance(type) as IFunctionCommand;
        }

    }
}
