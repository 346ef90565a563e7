/*
 * Reads and sets the printer's command mode. Reading sends a 5-byte query, expects a 32-byte reply
 * and maps only its byte 30 through Parameter. Writing maps the mode name to its byte and places
 * it at index 5 of the 6-byte update template. An unknown byte, a wrong reply length or an unknown
 * name throws InvalidResponseException.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class CommandModeCommand : ISettingCommand
    {
        /// <summary>
        /// The keys are not contiguous: 0x02 has no name, so a reply carrying 0x02 throws, and no
        /// name writes 0x02.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            { 0x00, "ESCP"},
            { 0x01, "Raster"},
            { 0x03, "P-touchTemplate"},
            { 0x04, "CPCLemulation"},
            { 0x05, "CPCLLinePrintemulation"},
            { 0x06, "SBPLemulation"},
            { 0x07, "EPL"},
            { 0x08, "DPL"}
        };

        private static readonly int ParamUpdatePosition = 5;
        /// <summary>
        /// Only index 30 of the 32-byte reply is read; the other bytes are ignored.
        /// </summary>
        private static readonly int ParamFetchPosition = 30;

        /// <summary>
        /// Index 4 is 0x00 here but 0x01 in the fetch template; index 5 is the value slot.
        /// </summary>
        private static readonly byte[] _updatingCommand = new byte[]
        {
            0x1B, 0x69, 0x55, 0x61,0x00, 0x00
        };
        private static readonly byte[] _fetchingCommand = new byte[]
        {
            0x1B, 0x69, 0x55, 0x61, 0x01
        };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize { get { return 32; } }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var rawInput = data.ToList();
            // A 32-byte reply with 0x03 at index 30 gives "P-touchTemplate"; a 31-byte reply
            // throws.
            if (rawInput.Count != FetchingSize
                || !Parameter.ContainsKey(rawInput[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(CommandModeCommand));
            }

            return Parameter[rawInput[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            // command is a copy of the static template, so the mode byte stays out of the
            // shared array.
            var command = _updatingCommand.ToArray();
            // "Raster" writes 0x01 at index 5; a name with different spelling or case, such as
            // "raster", throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var paramValue = Parameter.First(x => x.Value == value).Key;
                command[ParamUpdatePosition] = paramValue;
                return command;
            }

            throw new InvalidResponseException(nameof(CommandModeCommand));
        }
    }
}
