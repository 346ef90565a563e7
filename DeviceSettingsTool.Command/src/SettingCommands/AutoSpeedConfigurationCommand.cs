/*
 * Reads and sets a two-state printer setting by sending fixed byte templates and mapping one reply
 * byte to a name. For reading, the 7-byte query from FetchingCommand is sent and ParseResponse
 * looks up the third byte of the 3-byte reply in Parameter. For writing, UpdatingCommand looks the
 * chosen name up in Parameter and writes its byte into the last slot of the 8-byte template.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class AutoSpeedConfigurationCommand : ISettingCommand
    {
        /// <summary>
        /// Used in both directions: reply bytes become names, and names are turned back into bytes
        /// by searching the values.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            { 0x00, "Off" },
            { 0x01, "On" }
        };

        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;

        /// <summary>
        /// Index 7, the last byte, is the value slot that UpdatingCommand overwrites.
        /// </summary>
        private static readonly byte[] _updatingCommand = new byte[]
        {
            0x1B, 0x69, 0x58, 0x2E, 0x32, 0x01, 0x00, 0x00
        };

        private static readonly byte[] _fetchingCommand = new byte[]
        {
            0x1B, 0x69, 0x58, 0x2E, 0x31, 0x00, 0x00
        };

        public SizeType SizeType { get { return SizeType.Fixed; } }
        public int FetchingSize { get { return 3; } }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var rawInput = data.ToList();
            // A reply ending 0x01 gives "On"; a 4-byte reply or a third byte of 0x05 throws.
            if (rawInput.Count != FetchingSize
                || !Parameter.ContainsKey(rawInput[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(AutoSpeedConfigurationCommand));
            }

            return Parameter[rawInput[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            // command is a copy of the static template, so the byte written below stays out of
            // that shared array and the caller receives its own array.
            var command = _updatingCommand.ToArray();
            // "On" becomes 0x01 at index 7; any name outside Parameter, such as "Auto", throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var paramValue = Parameter.First(x => x.Value == value).Key;
                command[ParamUpdatePosition] = paramValue;
                return command;
            }

            throw new InvalidResponseException(nameof(AutoSpeedConfigurationCommand));
        }
    }
}
