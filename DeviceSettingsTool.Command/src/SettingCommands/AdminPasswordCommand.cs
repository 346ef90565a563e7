/*
 * Reads and writes an on/off admin password switch held in a single byte. FetchingCommand returns
 * a fixed request. ParseResponse checks the 3-byte reply and maps its third byte through
 * Parameter. UpdatingCommand writes the byte for the requested text into the last position of the
 * update template.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// 管理者パスワード設定コマンド
    /// </summary>
    public class AdminPasswordCommand : ISettingCommand
    {
        /// <summary>
        /// 設定値の一覧。
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string> { { 0x00, "OFF" }, { 0x01, "ON" } };

        /// <summary>
        /// The last byte of the 10-byte update template. It stays 0x00, and UpdatingCommand
        /// fills it in a copy.
        /// </summary>
        private static readonly int ParamUpdatePosition = 9;

        /// <summary>
        /// The index of the setting byte within the 3-byte reply that FetchingSize requires.
        /// </summary>
        private static readonly int ParamFetchPosition = 2;

        private static readonly byte[] _updatingCommand = { 0x1b, 0x69, 0x58, 0x32, 0x32, 0x03, 0x00, 0x00, 0x1e, 0x00 };

        private static readonly byte[] _fetchingCommand = { 0x1b, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x1e };

        //
        // <see cref="ISettingCommand.SizeType"/>
        //
        public SizeType SizeType
        {
            get { return SizeType.Fixed; }
        }

        //
        // <see cref="ISettingCommand.FetchingSize"/>
        //
        public int FetchingSize
        {
            get { return 3; }
        }

        //
        // <see cref="ISettingCommand.FetchingCommand"/>
        //
        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        //
        // <see cref="ISettingCommand.ParseResponse"/>
        //
        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var parsedData = data.ToList();

            // Both a reply of the wrong length and an unknown setting byte are rejected, so a
            // 3-byte reply ending in 0x02 throws instead of returning a default.
            if ((parsedData.Count != FetchingSize) || (!Parameter.ContainsKey(parsedData[ParamFetchPosition])))
            {
                throw new InvalidResponseException(this.GetType().Name);
            }

            return Parameter[parsedData[ParamFetchPosition]];
        }

        //
        // <see cref="ISettingCommand.UpdatingCommand"/>
        //
        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var command = _updatingCommand.ToArray();

            // The text must match exactly, including case: "ON" is accepted, while "On" is not and
            // falls through to the throw below.
            if (Parameter.ContainsValue(value.ToString()))
            {
                // x.Value == value turns the string into a Value and uses its operator ==, so it
                // matches only when value holds that same string.
                byte keyToSet = Parameter.First(x => x.Value == value).Key;

                command[ParamUpdatePosition] = keyToSet;

                return command;
            }

            throw new InvalidResponseException(this.GetType().Name);
        }
    }
}
