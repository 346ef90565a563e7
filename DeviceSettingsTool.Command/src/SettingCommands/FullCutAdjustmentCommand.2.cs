/*
 * Converts a five-step setting between codes and the texts "-2" to "+2". ParseResponse reads the
 * code at index 2 of a 3-byte reply. UpdatingCommand copies a 9-byte template and writes the code
 * for the given text into index 8, and the fetch request is a constant 8-byte array.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class FullCutAdjustmentCommand : ISettingCommand
    {
        /// <summary>
        /// The keys are spaced seven apart around 0x80, which maps to "0", and the half-cut command
        /// uses the same table.
        /// </summary>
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

        private static readonly byte[] _updatingCommand =
        {0x1b, 0x69, 0x58, 0x2c, 0x32, 0x02, 0x00, 0x22, 0x00};
        
        private static readonly byte[] _fetchingCommand =
        {0x1b, 0x69, 0x58, 0x2c, 0x31, 0x01, 0x00, 0x22};

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize { get => 3; }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // Throws on any length other than 3 or any code not in the table; 0x87 returns "+1".
            if (bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(FullCutAdjustmentCommand));
            }

            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            // Only exact text passes: "-1" yields 0x79, while "1" throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var key = Parameter.First(x => x.Value == value).Key;
                // Writes the code into index 8, the last byte of a copy of the static template, so
                // earlier results stay as they were.
                result[ParamUpdatePosition] = key;
                return result;
            }

            throw new InvalidResponseException(nameof(FullCutAdjustmentCommand));
        }
    }
}
