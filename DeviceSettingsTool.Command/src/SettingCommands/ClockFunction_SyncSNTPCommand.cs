/*
 * Reads and sets an on/off clock option using the 0x11 0x55 command family, where index 4 (0x41)
 * selects the option. Reading sends an 8-byte query and maps byte 5 of the 6-byte reply through
 * Parameter. Writing maps "On" or "Off" to 1 or 0 and places it at index 8 of the 9-byte update
 * template.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class ClockFunction_SyncSNTPCommand : ISettingCommand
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
        /// Index 4 (0x41) picks the option, as 0x43 and 0x5A do in the other clock commands; index
        /// 8 is the value slot.
        /// </summary>
        private static readonly byte[] _updatingCommand = new byte[]
        {
            0x1B, 0x69, 0x11, 0x55, 0x41, 0x01, 0x01, 0x00, 0x00
        };

        private static readonly byte[] _fetchingCommand = new byte[]
        {
            0x1B, 0x69, 0x11, 0x55, 0x41, 0x00, 0x00, 0x00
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
            // A 6-byte reply ending in 0x00 gives "Off"; a final byte of 0x02, or any other
            // length, throws.
            if (rawInput.Count != FetchingSize
                || !Parameter.ContainsKey(rawInput[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(ClockFunction_SyncSNTPCommand));
            }

            return Parameter[rawInput[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            // command is a copy of the static template, so the written byte stays out of that
            // shared array.
            var command = _updatingCommand.ToArray();
            // "On" writes 1 at index 8; any other name throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var paramValue = Parameter.First(x => x.Value == value).Key;
                command[ParamUpdatePosition] = paramValue;
                return command;
            }

            throw new InvalidResponseException(nameof(ClockFunction_SyncSNTPCommand));
        }
    }
}
