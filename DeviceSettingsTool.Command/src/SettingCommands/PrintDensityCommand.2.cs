/*
 * Reads and writes the print density as one of eleven levels from -5 to +5, each stored as a byte
 * counted from 0x80. ParseResponse maps the last byte of a three-byte reply to its label through
 * Parameter. UpdatingCommand maps a label back and writes its byte at index 7, the end of a copied
 * eight-byte template. Bytes or labels outside the table throw InvalidResponseException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// 設定コマンド：印刷濃度
    /// </summary>
    public class PrintDensityCommand : ISettingCommand
    {
        /// <summary>
        /// Level n is byte 0x80 + n, so -5 is 0x7B and +3 is 0x83.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            { 0x7B, "-5" }, { 0x7C, "-4" }, { 0x7D, "-3" }, { 0x7E, "-2" }, { 0x7F, "-1" }, { 0x80, "0" },
            { 0x81, "+1" }, { 0x82, "+2" }, { 0x83, "+3" }, { 0x84, "+4" }, { 0x85, "+5" },
        };

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize => 3;

        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = new byte[] { 0x1B, 0x69, 0x58, 0x65, 0x32, 0x01, 0x00, 0x00, };
        private static readonly byte[] _fetchingCommand = new byte[] { 0x1B, 0x69, 0x58, 0x65, 0x31, 0x01, 0x00, };

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(System.Collections.Generic.IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var response = data.ToList();
            if (response.Count() != FetchingSize || !Parameter.ContainsKey(response[ParamFetchPosition]))
            {
                throw new Exceptions.InvalidResponseException("PrintDensityCommand");
            }
            return Parameter[response[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            // Positive levels need their plus sign: "+3" writes 0x83, but "3" is not a label and
            // throws; "0" has no sign.
            if (Parameter.ContainsValue(value.ToString()))
            {
                byte paramUpdate = Parameter.First(x => x.Value == value).Key;
                // Changes a copy of the static array, so the returned command keeps this density
                // after the next call.
                result[ParamUpdatePosition] = paramUpdate;
                return result;
            }
            throw new Exceptions.InvalidResponseException("PrintDensityCommand");
        }

    }
}
