/*
 * Reads and writes whether the printer turns on automatically, as one byte mapped through
 * Parameter. ParseResponse reads byte 30 of a 32-byte reply, and UpdatingCommand writes the chosen
 * key into the last byte of the 6-byte update template. Both throw InvalidResponseException for
 * anything outside the table.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// 自動電源オン設定コマンド
    /// </summary>
    public class AutoPowerOnCommand : ISettingCommand
    {
        /// <summary>
        /// 設定値の一覧。
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string> { { 0x00, "None" }, { 0x01, "WakeOnAC" } };

        private static readonly int ParamUpdatePosition = 5;

        private static readonly int ParamFetchPosition = 30;

        private static readonly byte[] _updatingCommand = { 0x1b, 0x69, 0x55, 0x70, 0x00, 0x00 };

        private static readonly byte[] _fetchingCommand = { 0x1b, 0x69, 0x55, 0x70, 0x01 };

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
            get { return 32; }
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

            // A length other than 32 throws, and so does any byte other than 0x00 or 0x01 at index
            // 30.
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

            // The text must be exactly "None" or "WakeOnAC". The lookup compares the string
            // through Value's operator ==, so it matches only a Value holding that string.
            if (Parameter.ContainsValue(value.ToString()))
            {
                byte keyToSet = Parameter.First(x => x.Value == value).Key;

                command[ParamUpdatePosition] = keyToSet;

                return command;
            }

            // Reached for any other text, including a different case such as "none".
            throw new InvalidResponseException(this.GetType().Name);
        }
    }
}
