/*
 * Reads and writes one on/off lock flag in the same way as the wireless variant but with its own
 * templates: FetchingCommand returns a fixed request, ParseResponse gives the decimal text of the
 * last byte of a four-byte reply, and UpdatingCommand copies an eleven-byte template and sets its
 * last byte to 0 or 1.
 */
using System;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// 設定コマンド：イーサーネットのロック設定
    /// </summary>
    public class LockSettings_WiredLANCommand : ISettingCommand
    {
        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize => 4;

        private static readonly int ParamUpdatePosition = 10;
        private static readonly int ParamFetchPosition = 3;
        private static readonly byte[] _updatingCommand = new byte[] { 0x1B, 0x69, 0x58, 0x32, 0x32, 0x04, 0x00, 0x00, 0x34, 0x07, 0x00, };
        private static readonly byte[] _fetchingCommand = new byte[] { 0x1B, 0x69, 0x58, 0x32, 0x31, 0x03, 0x00, 0x00, 0x34, 0x07, };

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(System.Collections.Generic.IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var response = data.ToList();
            // The length check runs before indexing, so index 3 is always present; a reply ending
            // in 0x00 returns "0".
            if (response.Count() != FetchingSize)
            {
                throw new Exceptions.InvalidResponseException("LockSettings_WiredLANCommand");
            }
            return response[ParamFetchPosition].ToString();
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            byte paramUpdate = 0x00;
            if (value.GetValueType() == typeof(string))
            {
                // The exact string "0" writes 0x00, and every other string writes 0x01.
                paramUpdate = value.AsString() == "0" ? (byte)0x00 : (byte)0x01;
            }
            else
            {
                // A missing integer is treated as 0, and any nonzero integer writes 0x01.
                paramUpdate = (value.AsInteger() ?? 0) == 0 ? (byte)0x00 : (byte)0x01;
            }
            // Writes into a copy of the static array, so each caller sees only its own value.
            result[ParamUpdatePosition] = paramUpdate;
            return result;
        }

    }
}
