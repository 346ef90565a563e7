/*
 * Reads and sets the cut mode as one of four named values. The byte at index 2 of the 3-byte reply
 * is looked up in Parameter, and an update copies an 8-byte template and writes the key into its
 * last byte; unknown replies or values throw.
 */
namespace DeviceSettingsTool.Command.SettingCommands
{
    using System.Collections.Generic;
    using System.Linq;

    public class AutoCutCommand : ISettingCommand
    {
        /// <summary>
        /// The combined entry 0x09 is the bitwise OR of 0x01 and 0x08, but lookup is by exact key,
        /// so any other bit mix, such as 0x02, is rejected.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
                                                                {
                                                                    { 0x00, "Off" },
                                                                    { 0x01, "AutoCut" },
                                                                    { 0x08, "CutAtEnd" },
                                                                    { 0x09, "AutoCutAndCutAtEnd" },
                                                                };

        /// <summary>
        /// Index 7 is the last byte of the 8-byte update template; replies carry the mode at index
        /// 2.
        /// </summary>
        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = { 0x1b, 0x69, 0x58, 0x63, 0x32, 0x01, 0x00, 0x00 };
        private static readonly byte[] _fetchingCommand = { 0x1b, 0x69, 0x58, 0x63, 0x31, 0x00, 0x00 };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var value = data.ToList();

            // The count is tested first, so a short reply throws before any indexing.
            if (value.Count != FetchingSize || !Parameter.ContainsKey(value[ParamFetchPosition]))
            {
                throw new Exceptions.InvalidResponseException(nameof(AutoCutCommand));
            }

            return Parameter[value[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            // This is a copy of the shared template. Byte 7 carries the mode byte.
            byte[] updateCommand = _updatingCommand.ToArray();
            // The text must equal one of the four names exactly, case included.
            if (Parameter.ContainsValue(value.ToString()))
            {
                byte key = Parameter.First(x => x.Value == value).Key;
                updateCommand[ParamUpdatePosition] = key;
                return updateCommand;
            }
            else
            {
                throw new Exceptions.InvalidResponseException(nameof(AutoCutCommand));
            }
        }
    }
}
