/*
 * Reads and writes the automatic cut setting as one byte chosen from Parameter. The combined
 * option 0x09 equals AutoCut 0x01 ORed with CutAtEnd 0x08. ParseResponse takes the third byte of a
 * 3-byte reply, and UpdatingCommand writes the byte for the given text into the last byte of the
 * 8-byte update template. Both throw on anything outside the table.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// オートカット設定コマンド
    /// </summary>
    public class AutoCutCommand : ISettingCommand
    {
        /// <summary>
        /// 設定値の一覧。
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string> { { 0x00, "Off" }, { 0x01, "AutoCut" }, 
                                                                                                    { 0x08, "CutAtEnd" }, { 0x09, "AutoCutAndCutAtEnd" }};

        private static readonly int ParamUpdatePosition = 7;

        private static readonly int ParamFetchPosition = 2;

        private static readonly byte[] _updatingCommand = { 0x1b, 0x69, 0x58, 0x63, 0x32, 0x01, 0x00, 0x00 };

        private static readonly byte[] _fetchingCommand = { 0x1b, 0x69, 0x58, 0x63, 0x31, 0x00, 0x00 };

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

            // A reply whose third byte is not 0x00, 0x01, 0x08 or 0x09, such as 0x02, throws
            // instead of being split into separate flags.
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

            // Matching is exact and case-sensitive, so "autocut" throws. The First lookup compares
            // the string through Value's operator ==.
            if (Parameter.ContainsValue(value.ToString()))
            {
                byte keyToSet = Parameter.First(x => x.Value == value).Key;

                command[ParamUpdatePosition] = keyToSet;

                return command;
            }

            // Any text outside the table, an empty string included, reaches this exception instead
            // of a default.
            throw new InvalidResponseException(this.GetType().Name);
        }
    }
}
