/*
 * Maps a five-step setting between one-byte codes and the texts "-2" to "+2" through one static
 * table. ParseResponse reads the code at index 2 of a 3-byte reply. UpdatingCommand writes the
 * code for the requested text into index 7 of an 8-byte request.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class DetectionSensitivityPeelerCommand : ISettingCommand
    {
        /// <summary>
        /// Keys are the codes and values are the only texts accepted or returned; the plus sign is
        /// part of the text, so "1" matches nothing.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            { 0x00, "-2" },
            { 0x01, "-1" },
            { 0x02, "0" },
            { 0x03, "+1" },
            { 0x04, "+2" }
        };

        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;

        private static readonly byte[] _updatingCommand =
        {0x1b, 0x69, 0x55, 0x53, 0x01, 0x00, 0x20, 0x00};
        
        private static readonly byte[] _fetchingCommand =
        {0x1b, 0x69, 0x55, 0x53, 0x00, 0x00, 0x20};

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize { get => 3; }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // A wrong length and a code missing from the table both throw; for example, a reply
            // ending in 0x03 returns "+1".
            if (bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(DetectionSensitivityPeelerCommand));
            }

            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            // Text outside the table throws InvalidResponseException here too; "+2" yields code
            // 0x04.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var key = Parameter.First(x => x.Value == value).Key;
                // The step byte lands at index 7, the trailing zero of a copy of the static
                // template, which the next call leaves alone.
                result[ParamUpdatePosition] = key;
                return result;
            }

            throw new InvalidResponseException(nameof(DetectionSensitivityPeelerCommand));
        }
    }
}
