/*
 * Reads and writes which of three functions the key performs, stored as byte 0, 1 or 2.
 * ParseResponse checks a three-byte reply and maps its last byte through Parameter to "Menu",
 * "ProgramSettings" or "Disable". UpdatingCommand does the reverse and writes the byte at index 9,
 * the last slot of a copied ten-byte template. Unknown bytes or labels throw
 * InvalidResponseException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// 設定コマンド：SETキー機能
    /// </summary>
    public class MenuKeyFunctionCommand : ISettingCommand
    {
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            { 0x00, "Menu" }, { 0x01, "ProgramSettings"}, { 0x02, "Disable" },
        };

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize => 3;

        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = new byte[] { 0x1B, 0x69, 0x58, 0x32, 0x32, 0x02, 0x00, 0x00, 0x42, 0x00, };
        private static readonly byte[] _fetchingCommand = new byte[] { 0x1B, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x42, };

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(System.Collections.Generic.IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var response = data.ToList();
            // For example, a reply ending in 0x02 returns "Disable", while 0x03 throws because it
            // is not a key.
            if (response.Count() != FetchingSize || !Parameter.ContainsKey(response[ParamFetchPosition]))
            {
                throw new Exceptions.InvalidResponseException("MenuKeyFunctionCommand");
            }
            return Parameter[response[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            // The match uses ordinary string equality, so it is case-sensitive: "Disable" writes
            // 0x02, while "disable" throws.
            if(Parameter.ContainsValue(value.ToString()))
            {
                byte paramUpdate = Parameter.First(x => x.Value == value).Key;
                // Changes a copy of the static array, so the returned command keeps this setting
                // after the next call.
                result[ParamUpdatePosition] = paramUpdate;
                return result;
            }
            throw new Exceptions.InvalidResponseException("MenuKeyFunctionCommand");
        }

    }
}
