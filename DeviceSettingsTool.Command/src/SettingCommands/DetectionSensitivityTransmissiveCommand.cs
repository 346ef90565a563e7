/*
 * Reads and writes an eleven-step transmissive sensor sensitivity, from "-5" to "+5".
 * ParseResponse maps byte 2 of a three-byte reply to a label, and UpdatingCommand writes the
 * matching code at offset 7. Byte 6 of both commands is 0x00 here, which separates this setting
 * from the reflective (0x10) and peeler (0x20) commands that share the same leading bytes.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class DetectionSensitivityTransmissiveCommand : ISettingCommand
    {
        /// <summary>
        /// These are the same 128-centered codes as the reflective command: "+2" is 130 and "-1" is
        /// 127.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
        {
            { 123, "-5" },
            { 124, "-4" },
            { 125, "-3" },
            { 126, "-2" },
            { 127, "-1" },
            { 128, "0" },
            { 129, "+1" },
            { 130, "+2" },
            { 131, "+3" },
            { 132, "+4" },
            { 133, "+5" },
        };

        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;

        /// <summary>
        /// Offset 4 is 0x01 in the update command and 0x00 in the fetch command, and only the
        /// update command has offset 7, which carries the code.
        /// </summary>
        private static readonly byte[] _updatingCommand =
        {
            0x1b, 0x69, 0x55, 0x53, 0x01, 0x00, 0x00, 0x00
        };

        private static readonly byte[] _fetchingCommand =
        {
            0x1b, 0x69, 0x55, 0x53, 0x00, 0x00, 0x00
        };

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize => 3;


        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }


        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var list = data.ToList();
            // Any reply that is not three bytes long, or whose code falls outside 123 to 133,
            // throws.
            if (list.Count != FetchingSize || !Parameter.ContainsKey(list[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(DetectionSensitivityTransmissiveCommand));
            }

            return Parameter[list[ParamFetchPosition]];
        }


        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            byte[] commandData = _updatingCommand.ToArray();

            // For example, "+5" writes 133 at offset 7, while "6" throws because it is not among
            // the labels.
            if (Parameter.ContainsValue(value.ToString()))
            {
                byte key = Parameter.First(x => x.Value == value).Key;
                commandData[ParamUpdatePosition] = key;
                return commandData;
            }

            throw new InvalidResponseException(nameof(DetectionSensitivityTransmissiveCommand));
        }
    }
}
