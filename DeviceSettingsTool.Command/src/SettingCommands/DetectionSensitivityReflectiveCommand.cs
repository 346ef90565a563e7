/*
 * Reads and writes an eleven-step reflective sensor sensitivity, from "-5" to "+5". ParseResponse
 * maps byte 2 of a three-byte reply to a label through Parameter, and UpdatingCommand puts the
 * code for a label at offset 7 of the update command. It differs from the transmissive command
 * only in byte 6 of each command, which is 0x10 here.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class DetectionSensitivityReflectiveCommand : ISettingCommand
    {
        /// <summary>
        /// The codes are centered on 128 for "0", one code per step, so "-5" is 123 and "+5" is
        /// 133; each label is the code minus 128, written with a plus sign when positive.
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

        private static readonly byte[] _updatingCommand =
        {
            0x1b, 0x69, 0x55, 0x53, 0x01, 0x00, 0x10, 0x00
        };

        private static readonly byte[] _fetchingCommand =
        {
            0x1b, 0x69, 0x55, 0x53, 0x00, 0x00, 0x10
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
            // A reply shorter or longer than three bytes, or a code outside 123 to 133, throws.
            if (list.Count != FetchingSize || !Parameter.ContainsKey(list[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(DetectionSensitivityReflectiveCommand));
            }

            return Parameter[list[ParamFetchPosition]];
        }


        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            byte[] commandData = _updatingCommand.ToArray();

            // For example, "-3" gives code 125 at offset 7; a label without its plus sign, such as
            // "3", throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                byte key = Parameter.First(x => x.Value == value).Key;
                commandData[ParamUpdatePosition] = key;
                return commandData;
            }

            throw new InvalidResponseException(nameof(DetectionSensitivityReflectiveCommand));
        }
    }
}
