/*
 * Reads and sets an on/off clock option using the 0x11 0x55 command family, where index 4 (0x43)
 * selects the option. Reading sends an 8-byte query and maps byte 5 of the 6-byte reply through
 * Parameter. Writing maps "On" or "Off" to 1 or 0 and places it at index 8 of the 9-byte update
 * template.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class ClockFunction_ClockCommand : ISettingCommand
    {
        /// <summary>
        /// Byte 1 is "On" and byte 0 is "Off"; any other byte is rejected.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            { 1, "On" },
            { 0, "Off" },
        };

        private static readonly int ParamUpdatePosition = 8;
        private static readonly int ParamFetchPosition = 5;

        /// <summary>
        /// Index 4 picks the option (0x41 and 0x5A in the other clock commands); index 8 is the
        /// value slot.
        /// </summary>
        private static readonly byte[] _updatingCommand = new byte[]
        {
            0x1B, 0x69, 0x11, 0x55, 0x43, 0x01, 0x01, 0x00, 0x00
        };

        private static readonly byte[] _fetchingCommand = new byte[]
        {
            0x1B, 0x69, 0x11, 0x55, 0x43, 0x00, 0x00, 0x00
        };

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize { get { return 6; } }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var rawInput = data.ToList();
            // A 6-byte reply ending in 0x01 gives "On"; a final byte of 0x02, or any other length,
            // throws.
            if (rawInput.Count != FetchingSize
                || !Parameter.ContainsKey(rawInput[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(ClockFunction_ClockCommand));
            }

            return Parameter[rawInput[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            // command is a copy of the static template, so each call returns its own array.
            var command = _updatingCommand.ToArray();
            // "Off" writes 0 at index 8; a name outside the table, such as "Auto", throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var paramValue = Parameter.First(x => x.Value == value).Key;
                command[ParamUpdatePosition] = paramValue;
                return command;
            }

            throw new InvalidResponseException(nameof(ClockFunction_ClockCommand));
        }
    }
}
