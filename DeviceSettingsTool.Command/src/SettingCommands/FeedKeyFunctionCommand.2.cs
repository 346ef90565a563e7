/*
 * Maps a five-option setting between one-byte codes and the texts "Feed", "ProgramSettings",
 * "Disable", "Feed&Cut" and "Cut". FetchingCommand returns a constant request, and ParseResponse
 * checks a 3-byte reply and looks up its byte at index 2. UpdatingCommand copies a 10-byte
 * template and fills index 9 with the code for the given text.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class FeedKeyFunctionCommand : ISettingCommand
    {
        /// <summary>
        /// Keys run from 0x00 to 0x04; the texts must match exactly, including case and the
        /// ampersand in "Feed&amp;Cut".
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            { 0x00, "Feed" },
            { 0x01, "ProgramSettings" },
            { 0x02, "Disable" },
            { 0x03, "Feed&Cut" },
            { 0x04, "Cut" }
        };

        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;
        
        private static readonly byte[] _updatingCommand =
        {0x1b, 0x69, 0x58, 0x32, 0x32, 0x02, 0x00, 0x00, 0x01, 0x00};
        
        private static readonly byte[] _fetchingCommand =
        {0x1b, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x01};

        public SizeType SizeType { get => SizeType.Fixed; }
        public int FetchingSize { get => 3; }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // A wrong length or an unknown code throws; a reply whose byte 2 is 0x03 returns
            // "Feed&Cut".
            if (bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(FeedKeyFunctionCommand));
            }

            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            // Text not in the table throws; "Cut" yields 0x04.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var key = Parameter.First(x => x.Value == value).Key;
                // The code goes into index 9, the trailing byte of a copy of the static template;
                // the returned array is that copy.
                result[ParamUpdatePosition] = key;
                return result;
            }

            throw new InvalidResponseException(nameof(FeedKeyFunctionCommand));
        }
    }
}
