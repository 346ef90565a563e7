/*
 * Reads and writes a five-step sensor sensitivity, from "-2" to "+2". ParseResponse turns byte 2
 * of a three-byte reply into its label through Parameter. UpdatingCommand turns a label back into
 * its code at offset 7 of the update command. The class is not sealed, and another command
 * inherits it whole, so a change here changes both settings.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class DetectionSensitivityPeelerCommand : ISettingCommand
    {
        /// <summary>
        /// Codes 0 to 4 run in order from "-2" through "0" to "+2"; the positive labels carry a
        /// leading plus sign, so "1" is not a valid label.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
        {
            { 0, "-2" },
            { 1, "-1" },
            { 2, "0" },
            { 3, "+1" },
            { 4, "+2" },
        };

        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;

        private static readonly byte[] _updatingCommand =
        {
            0x1b, 0x69, 0x55, 0x53, 0x01, 0x00, 0x20, 0x00
        };

        private static readonly byte[] _fetchingCommand =
        {
            0x1b, 0x69, 0x55, 0x53, 0x00, 0x00, 0x20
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
            // A reply of the wrong length, or a code above 4, throws.
            if (list.Count != FetchingSize || !Parameter.ContainsKey(list[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(DetectionSensitivityPeelerCommand));
            }

            return Parameter[list[ParamFetchPosition]];
        }


        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            byte[] commandData = _updatingCommand.ToArray();

            // For example, "+1" finds code 3, which replaces the final zero of the update command,
            // while "3" or "+3" throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                byte key = Parameter.First(x => x.Value == value).Key;
                commandData[ParamUpdatePosition] = key;
                return commandData;
            }

            throw new InvalidResponseException(nameof(DetectionSensitivityPeelerCommand));
        }
    }
}
