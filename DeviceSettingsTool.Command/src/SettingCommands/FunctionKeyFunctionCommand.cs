/*
 * Reads and writes what the function key does. ParseResponse maps byte 2 of a three-byte reply to
 * one of four labels through Parameter, and UpdatingCommand writes the code for a label into
 * offset 9 of the update command. Byte 8, which is 0x45 in both commands, picks this setting.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class FunctionKeyFunctionCommand : ISettingCommand
    {
        /// <summary>
        /// Codes 0 to 3; "Disable" here is code 0, while the feed key uses code 2 for the same
        /// label, so the tables cannot be swapped.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
        {
            { 0, "Disable" },
            { 1, "ProgramSettings" },
            { 2, "PrintTemplate" },
            { 3, "Cut" }
        };

        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;

        private static readonly byte[] _updatingCommand =
        {
            0x1b, 0x69, 0x58, 0x32, 0x32, 0x02, 0x00, 0x00, 0x45, 0x00
        };

        private static readonly byte[] _fetchingCommand =
        {
            0x1b, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x45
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
            // A reply that is not three bytes long, or a code above 3, throws.
            if (list.Count != FetchingSize || !Parameter.ContainsKey(list[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(FunctionKeyFunctionCommand));
            }

            return Parameter[list[ParamFetchPosition]];
        }


        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            byte[] commandData = _updatingCommand.ToArray();

            // For example, "PrintTemplate" finds code 2, which becomes the last byte of the update
            // command; an unknown label throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                byte key = Parameter.First(x => x.Value == value).Key;
                commandData[ParamUpdatePosition] = key;
                return commandData;
            }

            throw new InvalidResponseException(nameof(FunctionKeyFunctionCommand));
        }
    }
}
