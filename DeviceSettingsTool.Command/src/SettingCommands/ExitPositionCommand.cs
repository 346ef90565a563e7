/*
 * Reads and writes where labels leave the printer, either "Tear" or "Peeler". ParseResponse maps
 * byte 2 of a three-byte reply through Parameter, and UpdatingCommand writes the code for a label
 * into offset 9 of the update command. Byte 8, which is 0x00 in both commands, picks this setting.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class ExitPositionCommand : ISettingCommand
    {
        /// <summary>
        /// Code 0 is "Tear" and code 1 is "Peeler"; labels must match exactly, including case, so
        /// "tear" throws.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
        {
            { 0, "Tear" },
            { 1, "Peeler" },
        };

        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;

        private static readonly byte[] _updatingCommand =
        {
            0x1b, 0x69, 0x58, 0x32, 0x32, 0x03, 0x00, 0x00, 0x00, 0x00
        };

        private static readonly byte[] _fetchingCommand =
        {
            0x1b, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x00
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
            // A reply of the wrong length, or a code other than 0 or 1, throws.
            if (list.Count != FetchingSize || !Parameter.ContainsKey(list[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(ExitPositionCommand));
            }

            return Parameter[list[ParamFetchPosition]];
        }


        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            byte[] commandData = _updatingCommand.ToArray();

            // For example, "Peeler" finds code 1, which becomes the last byte of the update
            // command.
            if (Parameter.ContainsValue(value.ToString()))
            {
                byte key = Parameter.First(x => x.Value == value).Key;
                commandData[ParamUpdatePosition] = key;
                return commandData;
            }

            throw new InvalidResponseException(nameof(ExitPositionCommand));
        }
    }
}
