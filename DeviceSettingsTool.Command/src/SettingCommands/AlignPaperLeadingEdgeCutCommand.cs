/*
 * Handles a five-option leading-edge setting. It sends the same request templates as
 * AlignPaperLeadingEdgeCommand but maps the setting byte through dicParameter. Parsing and command
 * building are left to CommonOptions, which is given this class's reply size, positions, template
 * and table.
 */
using System.Collections.Generic;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// 用紙位置を揃える設定コマンド
    /// </summary>
    public class AlignPaperLeadingEdgeCutCommand : ISettingCommand
    {
        /// <summary>
        /// 設定値の一覧。
        /// </summary>
        public static readonly Dictionary<byte, string> dicParameter = new Dictionary<byte, string>
            {
                { 0x00, "SelectMedia" }, { 0x01, "Feed" }, { 0x02, "AutoDetect" }, { 0x03, "None" }, { 0x04, "FeedAndCut" }
            };

        /// <summary>
        /// The last byte of the 8-byte update template, which is the position
        /// CommonOptions.UpdatingCommand is given to fill.
        /// </summary>
        private static readonly int ParamUpdatePosition = 7;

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

        public string ParseResponse(IEnumerable<byte> pData, ModelInfo pModelInfo)
        {
            // The model argument is not passed on, so every model uses the same table, 0x00
            // through 0x04, with no refresh variant.
            return CommonOptions.ParseResponseNoDefault(pData, FetchingSize, CommonOptions.intGeneralParamFetchPosition, dicParameter, this.GetType().Name);
        }

        public byte[] UpdatingCommand(Value pValue, ModelInfo pModelInfo)
        {
            // The class name is passed along with the shared template and the table, so any error
            // raised can name this command.
            return CommonOptions.UpdatingCommand(pValue, ParamUpdatePosition, _updatingCommand, dicParameter, this.GetType().Name);
        }
    }
}
