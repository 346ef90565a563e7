/*
 * Maps a five-step setting between codes and the texts "-2" to "+2", using the same table as the
 * full-cut command. A 3-byte reply is decoded from index 2. An update request is a copy of a
 * 9-byte template with the code at index 8, and the fetch request is a constant 8-byte array.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class HalfCutAdjustmentCommand : ISettingCommand
    {
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            { 0x72, "-2" },
            { 0x79, "-1" },
            { 0x80, "0" },
            { 0x87, "+1" },
            { 0x8e, "+2" }
        };

        private static readonly int ParamUpdatePosition = 8;
        private static readonly int ParamFetchPosition = 2;
        
        /// <summary>
        /// These templates differ from the full-cut command's templates only at index 7, which is
        /// 0x24 here.
        /// </summary>
        private static readonly byte[] _updatingCommand =
        {0x1b, 0x69, 0x58, 0x2c, 0x32, 0x02, 0x00, 0x24, 0x00};
        
        private static readonly byte[] _fetchingCommand =
        {0x1b, 0x69, 0x58, 0x2c, 0x31, 0x01, 0x00, 0x24};

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize { get => 3; }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // A wrong length or a code not in the table throws; 0x72 returns "-2".
            if (bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(HalfCutAdjustmentCommand));
            }

            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            // Only the exact table texts pass: "+2" becomes 0x8e, and anything else throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var key = Parameter.First(x => x.Value == value).Key;
                // Index 8 is the final byte of a copy of the static template and is written on
                // each call.
                result[ParamUpdatePosition] = key;
                return result;
            }

            throw new InvalidResponseException(nameof(HalfCutAdjustmentCommand));
        }
    }
}
