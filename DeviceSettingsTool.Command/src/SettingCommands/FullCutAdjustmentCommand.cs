/*
 * Reads and writes a full-cut position adjustment in five steps, from "-2" to "+2". ParseResponse
 * maps byte 2 of a three-byte reply through Parameter, and UpdatingCommand writes the code for a
 * label into offset 8 of the update command. Byte 7, which is 0x22 in both commands, picks this
 * setting.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class FullCutAdjustmentCommand : ISettingCommand
    {
        /// <summary>
        /// The codes step by 7 around 128: "-2" is 114 and "+2" is 142, so a reply code between
        /// steps, such as 130, throws.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
        {
            { 114, "-2" },
            { 121, "-1" },
            { 128, "0" },
            { 135, "+1" },
            { 142, "+2" }
        };

        private static readonly int ParamUpdatePosition = 8;
        private static readonly int ParamFetchPosition = 2;

        /// <summary>
        /// The update command is nine bytes long and the code goes in its last byte; the fetch
        /// command is eight bytes long.
        /// </summary>
        private static readonly byte[] _updatingCommand =
        {
            0x1b, 0x69, 0x58, 0x2c, 0x32, 0x02, 0x00, 0x22, 0x00
        };

        private static readonly byte[] _fetchingCommand =
        {
            0x1b, 0x69, 0x58, 0x2c, 0x31, 0x01, 0x00, 0x22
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
            // A reply that is not three bytes long, or a code that is not one of the five listed,
            // throws.
            if (list.Count != FetchingSize || !Parameter.ContainsKey(list[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(FullCutAdjustmentCommand));
            }

            return Parameter[list[ParamFetchPosition]];
        }


        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            byte[] commandData = _updatingCommand.ToArray();

            // For example, "-1" finds code 121; "1" without its plus sign throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                byte key = Parameter.First(x => x.Value == value).Key;
                commandData[ParamUpdatePosition] = key;
                return commandData;
            }

            throw new InvalidResponseException(nameof(FullCutAdjustmentCommand));
        }
    }
}
