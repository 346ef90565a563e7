/*
 * Reads and writes whether the device keeps or erases print data once printing ends, stored as
 * byte 0 or 1. ParseResponse accepts only a three-byte reply whose last byte is a key of Parameter
 * and returns its label. UpdatingCommand looks up the byte for a label and writes it at index 7,
 * the last slot of a copied eight-byte template. Anything not in the table throws
 * InvalidResponseException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// 設定コマンド：印刷終了後のデータ保存
    /// </summary>
    public class PrintDataAfterPrintingCommand : ISettingCommand
    {
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            { 0x00, "KeepPrintData" }, { 0x01, "EraseAllPrintData" },
        };

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize => 3;

        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = new byte[] { 0x1B, 0x69, 0x58, 0x73, 0x32, 0x01, 0x00, 0x00, };
        private static readonly byte[] _fetchingCommand = new byte[] { 0x1B, 0x69, 0x58, 0x73, 0x31, 0x01, 0x00, };

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(System.Collections.Generic.IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var response = data.ToList();
            // For example, a final byte of 0x01 returns "EraseAllPrintData", and a two-byte reply
            // throws before any indexing.
            if (response.Count() != FetchingSize || !Parameter.ContainsKey(response[ParamFetchPosition]))
            {
                throw new Exceptions.InvalidResponseException("PrintDataAfterPrintingCommand");
            }
            return Parameter[response[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            // The label must match exactly, so "KeepPrintData" writes 0x00 and any other spelling
            // throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                byte paramUpdate = Parameter.First(x => x.Value == value).Key;
                // Changes a copy of the static array, so the returned command keeps this setting
                // after the next call.
                result[ParamUpdatePosition] = paramUpdate;
                return result;
            }
            throw new Exceptions.InvalidResponseException("PrintDataAfterPrintingCommand");
        }
    }
}
