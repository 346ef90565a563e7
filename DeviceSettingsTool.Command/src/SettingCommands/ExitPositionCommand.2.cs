/*
 * Converts a two-option setting between codes and the texts "Tear" and "Peeler". The constant
 * 9-byte fetch request asks for the setting, and ParseResponse maps byte 2 of a 3-byte reply
 * through the table. UpdatingCommand writes the chosen code into a 10-byte copy of the update
 * template.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class ExitPositionCommand : ISettingCommand
    {
        /// <summary>
        /// Text matching is exact and case-sensitive, which is the default for string values in a
        /// Dictionary.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            { 0x00, "Tear" },
            { 0x01, "Peeler" }
        };

        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;
        
        private static readonly byte[] _updatingCommand =
        {0x1b, 0x69, 0x58, 0x32, 0x32, 0x03, 0x00, 0x00, 0x00, 0x00};
        
        private static readonly byte[] _fetchingCommand =
        {0x1b, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x00};

        public SizeType SizeType { get => SizeType.Fixed; }
        public int FetchingSize { get => 3; }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // A reply of any length other than 3, or with a code other than 0x00 or 0x01, throws.
            if (bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(ExitPositionCommand));
            }

            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            // For example, "Peeler" puts 0x01 at index 9; any other text throws
            // InvalidResponseException.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var key = Parameter.First(x => x.Value == value).Key;
                // Index 9 is the last byte of a copy of the static template, written on every
                // call.
                result[ParamUpdatePosition] = key;
                return result;
            }

            throw new InvalidResponseException(nameof(ExitPositionCommand));
        }
    }
}
