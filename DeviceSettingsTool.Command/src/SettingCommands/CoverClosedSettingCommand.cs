/*
 * Reads and sets a four-way cover-closed action using the 0x58 0x74 command family. Reading sends
 * a 7-byte query and maps the third byte of the 3-byte reply through Parameter. Writing maps the
 * chosen name to its byte and places it at index 7, the last byte of the 8-byte update template.
 * An unknown byte, a wrong reply length or an unknown name throws InvalidResponseException.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class CoverClosedSettingCommand : ISettingCommand
    {
        /// <summary>
        /// Bytes 0x00 to 0x03 each have one name, with "None" as 0x03; 0x04 and above are rejected.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            { 00, "SelectMedia" },
            { 01, "Feed" },
            { 02, "AutoDetect" },
            { 03, "None" }
        };

        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;

        /// <summary>
        /// Index 4 is 0x32 here and 0x31 in the fetch template; index 7 is the value slot.
        /// </summary>
        private static readonly byte[] _updatingCommand = new byte[]
        {
            0x1B, 0x69, 0x58, 0x74, 0x32, 0x01, 0x00, 0x00
        };

        private static readonly byte[] _fetchingCommand = new byte[]
        {
            0x1B, 0x69, 0x58, 0x74, 0x31, 0x01, 0x00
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
            // A 3-byte reply ending in 0x01 gives "Feed"; 0x04 there, or a reply of another
            // length, throws.
            if (rawInput.Count != FetchingSize
                || !Parameter.ContainsKey(rawInput[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(CoverClosedSettingCommand));
            }

            return Parameter[rawInput[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            // command is a copy of the static template, so each call returns its own array.
            var command = _updatingCommand.ToArray();
            // "AutoDetect" writes 0x02 at index 7; a name outside the table, such as "Auto",
            // throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var paramValue = Parameter.First(x => x.Value == value).Key;
                command[ParamUpdatePosition] = paramValue;
                return command;
            }

            throw new InvalidResponseException(nameof(CoverClosedSettingCommand));
        }
    }
}
