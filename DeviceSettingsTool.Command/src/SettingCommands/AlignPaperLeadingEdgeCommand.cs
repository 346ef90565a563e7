/*
 * Reads and writes whether the printer feeds paper to align its leading edge. It uses one request
 * pair for all models but two byte tables. For TD-4 refresh models, as reported by IsTD4Refresh,
 * "DoNotFeed" is 0x03 instead of 0x00, and unmatched input falls back to the table's first entry.
 * For other models, an unmatched reply or value throws.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// 用紙位置を揃える設定コマンド
    /// </summary>
    public class AlignPaperLeadingEdgeCommand : ISettingCommand
    {
        /// <summary>
        /// 設定値の一覧。
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string> { { 0x00, "DoNotFeed" }, { 0x01, "Feed" } };

        /// <summary>
        /// 設定値の一覧。
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter_Refresh = new Dictionary<byte, string> { { 0x03, "DoNotFeed" }, { 0x01, "Feed" } };

        /// <summary>
        /// The last byte of the 8-byte update template.
        /// </summary>
        private static readonly int ParamUpdatePosition = 7;

        private static readonly int ParamFetchPosition = 2;

        private static readonly byte[] _updatingCommand = { 0x1b, 0x69, 0x58, 0x74, 0x32, 0x01, 0x00, 0x00 };

        private static readonly byte[] _fetchingCommand = { 0x1b, 0x69, 0x58, 0x74, 0x31, 0x01, 0x00 };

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

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var parsedData = data.ToList();

            // The refresh branch runs before the length check. It returns a value for any reply
            // that has an index 2: for example, 0x01 gives "Feed", and a byte outside the table
            // gives the first value Parameter_Refresh enumerates.
            if (modelInfo.IsTD4Refresh)
            {
                if (Parameter_Refresh.ContainsKey(parsedData[ParamFetchPosition]))
                {
                    return Parameter_Refresh[parsedData[ParamFetchPosition]];
                }
                else
                {
                    return Parameter_Refresh.Values.First();
                }
            }

            // Other models accept only 0x00 or 0x01 in a 3-byte reply, so 0x03 throws here even
            // though it is valid for refresh models.
            if ((parsedData.Count != FetchingSize) || (!Parameter.ContainsKey(parsedData[ParamFetchPosition])))
            {
                throw new InvalidResponseException(this.GetType().Name);
            }

            return Parameter[parsedData[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var command = _updatingCommand.ToArray();

            // Refresh models do not throw on unmatched text; it selects the first key the table
            // enumerates.
            if (modelInfo.IsTD4Refresh)
            {
                if (Parameter_Refresh.ContainsValue(value.ToString()))
                {
                    byte keyToSet = Parameter_Refresh.First(x => x.Value == value).Key;

                    command[ParamUpdatePosition] = keyToSet;
                }
                else
                {
                    byte keyToSet = Parameter_Refresh.Keys.First();

                    command[ParamUpdatePosition] = keyToSet;
                }

                return command;
            }

            // For other models, "DoNotFeed" writes 0x00 and "Feed" writes 0x01, and any other text
            // throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                byte keyToSet = Parameter.First(x => x.Value == value).Key;

                command[ParamUpdatePosition] = keyToSet;

                return command;
            }

            throw new InvalidResponseException(this.GetType().Name);
        }
    }
}
