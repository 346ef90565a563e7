/*
 * Reads and sets a five-choice paper-feed option by passing its table, template, byte index and
 * class name to CommonOptions and returning what that builds. Its fetch and update bytes are the
 * same as AlignPaperLeadingEdgeCommand's, which knows only the first two choices, 0x00 and 0x01.
 */
namespace DeviceSettingsTool.Command.SettingCommands
{
    using System.Collections.Generic;

    public class AlignPaperLeadingEdgeCutCommand : ISettingCommand
    {
        /// <summary>
        /// The one table handed to CommonOptions for both directions, reply byte to text and text
        /// to update byte; its keys run from 0x00 to 0x04.
        /// </summary>
        public static readonly Dictionary<byte, string> dicParameter
                                                                = new Dictionary<byte, string>
                                                                {
                                                                    { 0x00, "SelectMedia" },
                                                                    { 0x01, "Feed" },
                                                                    { 0x02, "AutoDetect" },
                                                                    { 0x03, "None" },
                                                                    { 0x04, "FeedAndCut" }
                                                                };

        /// <summary>
        /// Index 7 is the last byte of the 8-byte update template.
        /// </summary>
        private static readonly int iUpdatingByte
                                                                        = 7;

        private static readonly byte[] _updatingCommand
                                                                        = { 0x1b, 0x69, 0x58, 0x74, 0x32, 0x01, 0x00, 0x00 };

        private static readonly byte[] _fetchingCommand
                                                                        = { 0x1b, 0x69, 0x58, 0x74, 0x31, 0x01, 0x00 };

        public SizeType SizeType                                        => SizeType.Fixed;

        /// <summary>
        /// The expected reply length of 3 is passed on to CommonOptions in ParseResponse.
        /// </summary>
        public int FetchingSize                                         => 3;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> pData, ModelInfo pModelInfo)
        {
            // GetType().Name gives the runtime class name, so a subclass would report under its
            // own name.
            return CommonOptions.ParseResponseNoDefault(pData,
                                                        FetchingSize,
                                                        CommonOptions.intGeneralParamFetchPosition,
                                                        dicParameter,
                                                        GetType().Name);
        }

        public byte[] UpdatingCommand(Value pValue, ModelInfo pModelInfo)
        {
            // The template, index and table go to CommonOptions together; iUpdatingByte says where
            // in the template the chosen key belongs.
            return CommonOptions.UpdatingCommand(pValue,
                                                 iUpdatingByte,
                                                 _updatingCommand,
                                                 dicParameter,
                                                 GetType().Name);
        }
    }
}
