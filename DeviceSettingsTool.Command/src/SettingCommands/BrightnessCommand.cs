/*
 * Reads and sets a three-level brightness value using the 0x11 0x55 command family. Reading sends
 * a 9-byte query and maps byte 6 of the 7-byte reply through Parameter. Writing maps the name back
 * to its byte and places it at index 9 of the 10-byte update template. Unknown reply bytes, wrong
 * reply lengths and unknown names all throw InvalidResponseException.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class BrightnessCommand : ISettingCommand
    {
        /// <summary>
        /// Byte 0x00 is "Dark", 0x01 is "Mid" and 0x02 is "Bright"; each name maps back to exactly
        /// one byte.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            { 00, "Dark"},
            { 01, "Mid"},
            { 02, "Bright"}
        };

        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 6;

        /// <summary>
        /// Index 9, the last byte, is the value slot. The bytes before it differ from the fetch
        /// template only at indexes 5 and 6.
        /// </summary>
        private static readonly byte[] _updatingCommand = new byte[]
        {
            0x1B, 0x69, 0x11, 0x55,0x54, 0x01, 0x02, 0x00, 0x01, 0x00
        };

        private static readonly byte[] _fetchingCommand = new byte[]
        {
            0x1B, 0x69, 0x11, 0x55, 0x54, 0x00, 0x01, 0x00, 0x01
        };

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize { get { return 7; } }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var rawInput = data.ToList();
            // A 7-byte reply that ends in 0x02 gives "Bright"; a final byte of 0x03, or a reply of
            // a different length, throws.
            if (rawInput.Count != FetchingSize
                || !Parameter.ContainsKey(rawInput[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(BrightnessCommand));
            }

            return Parameter[rawInput[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            // command is a copy of the static template, so the value byte stays out of the
            // shared array.
            var command = _updatingCommand.ToArray();
            if (Parameter.ContainsValue(value.ToString()))
            {
                var paramValue = Parameter.First(x => x.Value == value).Key;
                command[ParamUpdatePosition] = paramValue;
                return command;
            }

            throw new InvalidResponseException(nameof(BrightnessCommand));
        }
    }
}
