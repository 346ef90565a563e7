/*
 * Reads and sets a two-level charge limit. ParseResponse checks that the reply is 3 bytes long and
 * maps its third byte through Parameter. UpdatingCommand maps the requested name back to its byte
 * and writes it into index 9 of the update template. Both directions throw
 * InvalidResponseException for anything that is not in the table.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class BatteryChargeLevelCommand : ISettingCommand
    {
        /// <summary>
        /// Byte 0x01 means "80" and byte 0x00 means "100". The names are strings, so a request must
        /// match one of them exactly.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            { 01, "80" },
            { 00, "100" }
        };

        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;

        /// <summary>
        /// Index 3 (0x3D) sets this family apart from the 0x32 settings; index 9 is the value slot.
        /// </summary>
        private static readonly byte[] _updatingCommand = new byte[]
        {
            0x1B, 0x69, 0x58, 0x3D, 0x32, 0x03, 0x00, 0x00, 0x00, 0x00
        };

        private static readonly byte[] _fetchingCommand = new byte[]
        {
            0x1B, 0x69, 0x58, 0x3D, 0x31, 0x02, 0x00, 0x00, 0x00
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
            // A reply whose third byte is 0x01 gives "80"; any byte other than 0x00 or 0x01
            // throws.
            if (rawInput.Count != FetchingSize
                || !Parameter.ContainsKey(rawInput[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(BatteryChargeLevelCommand));
            }

            return Parameter[rawInput[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            // command is a copy of the static template, so the written byte stays out of that
            // shared array.
            var command = _updatingCommand.ToArray();
            // "100" writes 0x00 at index 9; "90" is not in the table and throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var paramValue = Parameter.First(x => x.Value == value).Key;
                command[ParamUpdatePosition] = paramValue;
                return command;
            }

            throw new InvalidResponseException(nameof(BatteryChargeLevelCommand));
        }
    }
}
