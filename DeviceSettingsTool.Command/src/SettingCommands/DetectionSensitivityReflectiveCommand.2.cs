/*
 * Converts an eleven-step setting between codes 0x7b to 0x85 and the texts "-5" to "+5", with 0x80
 * mapped to "0". The fetch request is constant, and a 3-byte reply is decoded from its byte at
 * index 2. An update request is a copy of an 8-byte template with the matching code at index 7.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class DetectionSensitivityReflectiveCommand : ISettingCommand
    {
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            { 0x7b, "-5" },
            { 0x7c, "-4" },
            { 0x7d, "-3" },
            { 0x7e, "-2" },
            { 0x7f, "-1" },
            { 0x80, "0" },
            { 0x81, "+1" },
            { 0x82, "+2" },
            { 0x83, "+3" },
            { 0x84, "+4" },
            { 0x85, "+5" }
        };

        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;

        /// <summary>
        /// This template and the fetch template differ from the transmissive command's only at
        /// index 6, where this class uses 0x10.
        /// </summary>
        private static readonly byte[] _updatingCommand =
        {0x1b, 0x69, 0x55, 0x53, 0x01, 0x00, 0x10, 0x00};
        
        private static readonly byte[] _fetchingCommand =
        {0x1b, 0x69, 0x55, 0x53, 0x00, 0x00, 0x10};

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize { get => 3; }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // Replies are rejected unless they are exactly 3 bytes long and their index-2 byte is
            // a table key; 0x7d, for example, returns "-3".
            if (bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(DetectionSensitivityReflectiveCommand));
            }

            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            // Lookup is by exact text, so "+4" gives 0x84 while "4" throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var key = Parameter.First(x => x.Value == value).Key;
                // Index 7 is the template's final byte; the array is a fresh copy, so the
                // returned reference does not change on later calls.
                result[ParamUpdatePosition] = key;
                return result;
            }

            throw new InvalidResponseException(nameof(DetectionSensitivityReflectiveCommand));
        }
    }
}
