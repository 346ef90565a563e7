/*
 * Reads and writes a light-level adjustment from -2 to +2, held as one byte where 0x80 means 0.
 * ParseResponse checks a three-byte reply and turns its last byte into a label through Parameter.
 * UpdatingCommand goes the other way, writing the byte for a label into the last slot of a copied
 * eight-byte template. Unknown bytes or labels throw InvalidResponseException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// 設定コマンド：透過光センサーの光量調整
    /// </summary>
    public class LuminescenceAdjustmentTransmissiveCommand : ISettingCommand
    {
        /// <summary>
        /// Each step away from 0x80 is one level, so 0x7E is "-2" and 0x81 is "+1".
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            { 0x7E, "-2" }, { 0x7F, "-1" }, { 0x80, "0" }, { 0x81, "+1" }, { 0x82, "+2" },
        };

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize => 3;

        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = new byte[] { 0x1B, 0x69, 0x55, 0x53, 0x01, 0x00, 0x01, 0x00, };
        private static readonly byte[] _fetchingCommand = new byte[] { 0x1B, 0x69, 0x55, 0x53, 0x00, 0x00, 0x01 };

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(System.Collections.Generic.IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var response = data.ToList();
            // Both the length and the byte at index 2 are checked before the lookup, so a reply
            // such as 0x00 0x00 0x90 throws here instead of failing at the dictionary indexer.
            if (response.Count() != FetchingSize || !Parameter.ContainsKey(response[ParamFetchPosition]))
            {
                throw new Exceptions.InvalidResponseException("LuminescenceAdjustmentTransmissiveCommand");
            }
            return Parameter[response[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            // Only exact labels pass: "+2" writes 0x82 at index 7, while "2" throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                byte paramUpdate = Parameter.First(x => x.Value == value).Key;
                // Changes a copy of the static array, so the returned command keeps this level
                // after the next call.
                result[ParamUpdatePosition] = paramUpdate;
                return result;
            }
            throw new Exceptions.InvalidResponseException("LuminescenceAdjustmentTransmissiveCommand");
        }
    }
}
