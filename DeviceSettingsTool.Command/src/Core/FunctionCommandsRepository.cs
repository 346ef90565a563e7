/*
 * Instantiates a function command by name through reflection; unknown names give null.
 */
using System;

namespace DeviceSettingsTool.Command.Core
{
    public class FunctionCommandsRepository
    {
        private Type _criterion;
        public FunctionCommandsRepository()
        {
            _criterion = typeof(FunctionCommands.FunctionCommandsCriterion);
        }

        public IFunctionCommand Find(string name)
        {
            // The name is unqualified, so only this assembly and the core library are searched;
            // "FactoryReset" finds FactoryResetCommand.
            var found = Type.GetType(_criterion.Namespace + "." + name + "Command");
            if (found == null)
            {
                return null;
            }
            return Activator.CreateInstance(found) as IFunctionCommand;
        }
    }
}
