/*
 * Looks up setting, data and function command objects by name in three repositories that each
 * generator instance creates for itself. All three lookups follow one rule set: a null name raises
 * ArgumentNullException, an empty name raises ArgumentException, and a name the repository does
 * not know raises UnknownCommandException, so a caller never receives null.
 */
using DeviceSettingsTool.Command.Core;
using DeviceSettingsTool.Command.Exceptions;
using System;

namespace DeviceSettingsTool.Command
{
    public class CommandGenerator
    {
        private SettingCommandsRepository _settingCommands = new SettingCommandsRepository();
        private DataCommandsRepository _dataCommands = new DataCommandsRepository();
        private FunctionCommandsRepository _functionCommands = new FunctionCommandsRepository();
        /// <summary>
        /// CommandFileWriter calls this once for each writable configuration key and uses the
        /// returned object to build that key's updating bytes.
        /// </summary>
        public ISettingCommand SettingCommand(string name)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (name.Length == 0) throw new ArgumentException("Command name must not be empty", nameof(name));

            // A null result from Find is the only not-found signal checked, and it is turned into
            // an exception here.
            var command = _settingCommands.Find(name);
            if (command == null)
            {
                throw new UnknownCommandException(name);
            }
            return command;
        }
        public IDataCommand DataCommand(string name)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (name.Length == 0) throw new ArgumentException("Command name must not be empty", nameof(name));

            var command = _dataCommands.Find(name);
            if (command == null)
            {
                throw new UnknownCommandException(name);
            }
            return command;
        }
        public IFunctionCommand FunctionCommand(string name)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (name.Length == 0) throw new ArgumentException("Command name must not be empty", nameof(name));

            var command = _functionCommands.Find(name);
            if (command == null)
            {
                throw new UnknownCommandException(name);
            }
            return command;
        }
    }
}
