/*
 * Reads and sets a two-choice paper-feed option. The byte at index 2 of the 3-byte reply is looked
 * up in Parameter, and an update copies an 8-byte template and writes the key into its last byte;
 * unknown replies or values throw.
 */
namespace DeviceSettingsTool.Command.SettingCommands
{
    using System.Collections.Generic;
    using System.Linq;

    public class AlignPaperLeadingEdgeCommand : ISettingCommand
    {
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
                                                                {
                                                                    { 0x00, "DoNotFeed" },
                                                                    { 0x01, "Feed" },
                                                                };

        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = { 0x1b, 0x69, 0x58, 0x74, 0x32, 0x01, 0x00, 0x00 };
        /// <summary>
        /// The same bytes as AlignPaperLeadingEdgeCutCommand's fetch, so both classes read one
        /// device value.
        /// </summary>
        private static readonly byte[] _fetchingCommand = { 0x1b, 0x69, 0x58, 0x74, 0x31, 0x01, 0x00 };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            // The shared static array is returned, not a copy; callers must not write into it.
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var value = data.ToList();

            // A device holding a value this table lacks, such as 0x02, which
            // AlignPaperLeadingEdgeCutCommand reads as "AutoDetect", makes this throw.
            if (value.Count != FetchingSize || !Parameter.ContainsKey(value[ParamFetchPosition]))
            {
                throw new Exceptions.InvalidResponseException(nameof(AlignPaperLeadingEdgeCommand));
            }

            return Parameter[value[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            // This is a copy of the shared template; byte 7 carries the value. The bytes match
            // AlignPaperLeadingEdgeCutCommand, which offers a wider set of values.
            byte[] updateCommand = _updatingCommand.ToArray();
            // Only "DoNotFeed" or "Feed" pass, matched case-sensitively.
            if (Parameter.ContainsValue(value.ToString()))
            {
                byte key = Parameter.First(x => x.Value == value).Key;
                updateCommand[ParamUpdatePosition] = key;
                return updateCommand;
            }
            else
            {
                throw new Exceptions.InvalidResponseException(nameof(AlignPaperLeadingEdgeCommand));
            }
        }
    }
}
