/*
 * Translates an eleven-step setting between one-byte codes and the texts "-5" to "+5", using the
 * same table as the reflective command. FetchingCommand returns a constant 7-byte request, and
 * ParseResponse maps byte 2 of a 3-byte reply back to text. UpdatingCommand places the code for
 * the given text at index 7 of an 8-byte request.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class DetectionSensitivityTransmissiveCommand : ISettingCommand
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
        /// Index 6 is 0x00 in both templates here, and it is the one byte that separates them from
        /// the reflective command's templates.
        /// </summary>
        private static readonly byte[] _updatingCommand =
        {0x1b, 0x69, 0x55, 0x53, 0x01, 0x00, 0x00, 0x00};
        
        private static readonly byte[] _fetchingCommand =
        {0x1b, 0x69, 0x55, 0x53, 0x00, 0x00, 0x00};

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize { get => 3; }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // Throws for any reply length other than 3 and for any code outside 0x7b to 0x85; 0x85
            // returns "+5".
            if (bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(DetectionSensitivityTransmissiveCommand));
            }

            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            // Unknown text, including an unsigned "5", throws; "-1" becomes 0x7f.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var key = Parameter.First(x => x.Value == value).Key;
                // Overwrites index 7 of a copy of the static template; callers holding an earlier
                // result keep their byte.
                result[ParamUpdatePosition] = key;
                return result;
            }

            throw new InvalidResponseException(nameof(DetectionSensitivityTransmissiveCommand));
        }
    }
}
