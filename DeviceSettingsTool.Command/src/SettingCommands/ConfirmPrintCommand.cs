/*
 * Reads and sets an on/off setting in the shared 0x32 layout, where index 8 (0x13) selects the
 * setting. Reading maps the third byte of a 3-byte reply through Parameter. Writing maps "On" or
 * "Off" to 0x01 or 0x00 and places it at index 9 of the 10-byte update template. Anything outside
 * the table throws InvalidResponseException.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class ConfirmPrintCommand : ISettingCommand
    {
        /// <summary>
        /// Byte 0x00 is "Off" and byte 0x01 is "On"; no other byte is accepted.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            { 00,"Off" },
            { 01,"On" }
        };

        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;

        /// <summary>
        /// Index 8 (0x13) is the only byte that differs from the other 0x32-family update templates
        /// in this set; index 9 is the value slot.
        /// </summary>
        private static readonly byte[] _updatingCommand = new byte[]
        {
            0x1B, 0x69, 0x58, 0x32, 0x32, 0x03, 0x00, 0x00, 0x13, 0x00
        };

        private static readonly byte[] _fetchingCommand = new byte[]
        {
            0x1B, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x13
        };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize { get { return 3; } }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var rawInput = data.ToList();
            // A 3-byte reply ending in 0x01 gives "On"; 0x02 there, or a reply of another length,
            // throws.
            if (rawInput.Count != FetchingSize
                || !Parameter.ContainsKey(rawInput[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(ConfirmPrintCommand));
            }

            return Parameter[rawInput[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            // command is a copy of the static template, so each call returns its own array.
            var command = _updatingCommand.ToArray();
            // "Off" writes 0x00 at index 9; "Yes" is not in the table and throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var paramValue = Parameter.First(x => x.Value == value).Key;
                command[ParamUpdatePosition] = paramValue;
                return command;
            }

            throw new InvalidResponseException(nameof(ConfirmPrintCommand));
        }
    }
}
