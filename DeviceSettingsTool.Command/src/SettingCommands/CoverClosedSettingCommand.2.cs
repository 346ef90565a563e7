/*
 * Reads and writes the CoverClosedSetting choice, one of SelectMedia, Feed, AutoDetect or None,
 * stored as bytes 0 to 3. Its layout matches ContentsCommand: a seven-byte query, a three-byte
 * reply decoded at index 2, and the key written at index 7 of an eight-byte template. The
 * templates differ from those of ContentsCommand only in their fourth byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class CoverClosedSettingCommand : ISettingCommand
    {
        /// <summary>
        /// "None" is an ordinary label for key 3, not a missing value; ParseResponse returns it as
        /// text for byte 3.
        /// </summary>
        public static readonly Dictionary<byte, String> Parameter = new Dictionary<byte, String>
        {
            { 0, "SelectMedia" },
            { 1, "Feed" },
            { 2, "AutoDetect" },
            { 3, "None"},
        };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _fetchingCommand = { 0x1B, 0x69, 0x58, 0x74, 0x31, 0x01, 0x00 };
        private static readonly byte[] _updatingCommand = { 0x1B, 0x69, 0x58, 0x74, 0x32, 0x01, 0x00, 0x00 };

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var response = data.ToList();
            // A wrong reply length or a byte above 3 throws.
            if (response.Count != FetchingSize || !Parameter.ContainsKey(response[ParamFetchPosition]))
            {
                throw new InvalidResponseException("CoverClosedSettingCommand");
            }

            return Parameter[response[ParamFetchPosition]];
        }

        /// <summary>
        /// The name must match a table string exactly. The key goes into a copy of the static
        /// buffer, which the next call leaves alone.
        /// </summary>
        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            if (Parameter.ContainsValue(value.ToString()))
            {
                // Example: "AutoDetect" gives key 2, written at index 7.
                var key = Parameter.First(x => x.Value == value).Key;
                result[ParamUpdatePosition] = key;
                return result;
            }
            throw new InvalidResponseException("CoverClosedSettingCommand");
        }
    }
}
