/*
 * Reads and sets what the MENU key does, chosen from the three names in Parameter. ParseResponse
 * turns byte 2 of a 3-byte reply into a name; UpdatingCommand turns a name into its byte and
 * writes it at index 9, the last byte of the 10-byte update array. Unknown bytes or names throw
 * InvalidResponseException.
 */
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// Set the functions to be executed when the [MENU] key is pressed
    /// </summary>
    public class MenuKeyFunctionCommand : ISettingCommand
    {
        /// <summary>
        /// Device byte to setting name; 0x01 selects the program file that
        /// MenuKeyFunction_FilePathCommand sets.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
        {
            {0x00, "Menu"},
            {0x01, "ProgramSettings"},
            {0x02, "Disable"}
        };
        /// <summary>
        /// Index 9 is the trailing 0x00 slot of the update array.
        /// </summary>
        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = new byte[]
        {0x1B, 0x69, 0x58, 0x32, 0x32, 0x02, 0x00, 0x00, 0x42, 0x00 };
        private static readonly byte[] _fetchingCommand = new byte[]
        {0x1B, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x42 };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var dataList = data.ToList();
            // A reply that is not 3 bytes long, or whose byte 2 is above 0x02, throws.
            if (dataList.Count != FetchingSize || !Parameter.ContainsKey(dataList[ParamFetchPosition]))
            {
                throw new Exceptions.InvalidResponseException(nameof(MenuKeyFunctionCommand));
            }

            return Parameter[dataList[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var command = _updatingCommand.ToArray();
            // Names are matched exactly, case included: "Menu" is accepted, "menu" throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var parameterKey = Parameter.First(x => x.Value == value).Key;
                command[ParamUpdatePosition] = parameterKey;
                return command;
            }

            throw new Exceptions.InvalidResponseException(nameof(MenuKeyFunctionCommand));
        }
    }
}
