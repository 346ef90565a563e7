/*
 * Reads and sets the reflective light adjustment as one of five steps from "-2" to "+2". Both
 * directions go through the Parameter table: ParseResponse maps byte 2 of a 3-byte reply to its
 * text, and UpdatingCommand maps text back to a byte placed at index 7 of the 8-byte update array.
 * These arrays differ from the transmissive class only at index 6.
 */
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// luminescence adjustment (reflective) ESC i U S
    /// </summary>
    public class LuminescenceAdjustmentReflectiveCommand : ISettingCommand
    {
        /// <summary>
        /// Device byte to displayed text: 0x80 is "0" and each byte step moves the value by one,
        /// e.g. 0x7E is "-2".
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
        {
            {0x7E, "-2"},
            {0x7F, "-1"},
            {0x80, "0"},
            {0x81, "+1"},
            {0x82, "+2"}
        };
        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = new byte[]
        {0x1B, 0x69, 0x55, 0x53, 0x01, 0x00, 0x11, 0x00 };
        private static readonly byte[] _fetchingCommand = new byte[]
        {0x1B, 0x69, 0x55, 0x53, 0x00, 0x00, 0x11 };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var dataList = data.ToList();
            // A reply that is not exactly 3 bytes, or whose byte 2 is outside the table such as
            // 0x83, throws.
            if (dataList.Count != FetchingSize || !Parameter.ContainsKey(dataList[ParamFetchPosition]))
            {
                throw new Exceptions.InvalidResponseException(nameof(LuminescenceAdjustmentReflectiveCommand));
            }

            return Parameter[dataList[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var command = _updatingCommand.ToArray();
            // The text must match a table value exactly: "+1" is accepted, while "1" is not and
            // throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var parameterKey = Parameter.First(x => x.Value == value).Key;
                command[ParamUpdatePosition] = parameterKey;
                return command;
            }

            throw new Exceptions.InvalidResponseException(nameof(LuminescenceAdjustmentReflectiveCommand));
        }
    }
}
