/*
 * Reads and sets the print density as one of eleven steps from "-5" to "+5". ParseResponse maps
 * byte 2 of a 3-byte reply through Parameter to its text, and UpdatingCommand maps the text back
 * and writes that byte at index 7, the last byte of the 8-byte update array. Values outside the
 * table throw InvalidResponseException.
 */
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// Set the print density
    /// </summary>
    public class PrintDensityCommand : ISettingCommand
    {
        /// <summary>
        /// Device byte to displayed text: 0x80 is "0" and each byte step moves one level, so 0x7B
        /// is "-5" and 0x85 is "+5".
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
        {
            {0x7B, "-5"},
            {0x7C, "-4"},
            {0x7D, "-3"},
            {0x7E, "-2"},
            {0x7F, "-1"},
            {0x80, "0"},
            {0x81, "+1"},
            {0x82, "+2"},
            {0x83, "+3"},
            {0x84, "+4"},
            {0x85, "+5"}
        };
        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = new byte[]
        {0x1B, 0x69, 0x58, 0x65, 0x32, 0x01, 0x00, 0x00 };
        private static readonly byte[] _fetchingCommand = new byte[]
        {0x1B, 0x69, 0x58, 0x65, 0x31, 0x01, 0x00 };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var dataList = data.ToList();
            // A reply that is not exactly 3 bytes, or whose byte 2 falls outside 0x7B to 0x85,
            // throws.
            if (dataList.Count != FetchingSize || !Parameter.ContainsKey(dataList[ParamFetchPosition]))
            {
                throw new Exceptions.InvalidResponseException(nameof(PrintDensityCommand));
            }

            return Parameter[dataList[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var command = _updatingCommand.ToArray();
            // The text must match exactly, sign included: "+3" is accepted, while "3" or "+6"
            // throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var parameterKey = Parameter.First(x => x.Value == value).Key;
                command[ParamUpdatePosition] = parameterKey;
                return command;
            }

            throw new Exceptions.InvalidResponseException(nameof(PrintDensityCommand));
        }
    }
}
