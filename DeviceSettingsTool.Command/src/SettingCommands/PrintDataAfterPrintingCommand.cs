/*
 * Reads and sets whether print data is kept or erased after printing, using the two names in
 * Parameter. ParseResponse maps byte 2 of a 3-byte reply to a name, and UpdatingCommand writes the
 * matching byte at index 7, the last byte of the 8-byte update array. Any other byte or name
 * throws InvalidResponseException.
 */
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// Set whether print data is kept or erased after printing
    /// </summary>
    public class PrintDataAfterPrintingCommand : ISettingCommand
    {
        /// <summary>
        /// Device byte to setting name; only 0x00 and 0x01 are accepted in either direction.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
        {
            {0x00, "KeepPrintData"},
            {0x01, "EraseAllPrintData"}
        };
        /// <summary>
        /// Index 7 is the trailing 0x00 slot of the update array, one byte beyond the 7-byte fetch
        /// array.
        /// </summary>
        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = new byte[]
        {0x1B, 0x69, 0x58, 0x73, 0x32, 0x01, 0x00, 0x00 };
        private static readonly byte[] _fetchingCommand = new byte[]
        {0x1B, 0x69, 0x58, 0x73, 0x31, 0x01, 0x00 };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var dataList = data.ToList();
            // A reply that is not 3 bytes long, or whose byte 2 is 0x02 or higher, throws.
            if (dataList.Count != FetchingSize || !Parameter.ContainsKey(dataList[ParamFetchPosition]))
            {
                throw new Exceptions.InvalidResponseException(nameof(PrintDataAfterPrintingCommand));
            }

            return Parameter[dataList[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var command = _updatingCommand.ToArray();
            // Names are matched exactly: "KeepPrintData" is accepted, "Keep" or "keepprintdata"
            // throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var parameterKey = Parameter.First(x => x.Value == value).Key;
                command[ParamUpdatePosition] = parameterKey;
                return command;
            }

            throw new Exceptions.InvalidResponseException(nameof(PrintDataAfterPrintingCommand));
        }
    }
}
