/*
 * Reads and writes a three-level brightness setting, mapping 0, 1 and 2 to "Dark", "Mid" and
 * "Bright". FetchingCommand sends a fixed nine-byte query. ParseResponse requires a seven-byte
 * reply and decodes the byte at index 6. UpdatingCommand writes the matching key at index 9 of a
 * ten-byte template.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class BrightnessCommand : ISettingCommand
    {
        public static readonly Dictionary<byte, String> Parameter = new Dictionary<byte, String>
        {
            { 0x0, "Dark" },
            { 0x1, "Mid" },
            { 0x2, "Bright" }
        };

        public SizeType SizeType => SizeType.Fixed;

        /// <summary>
        /// The reply is seven bytes, longer than the three-byte settings, and the value sits in its
        /// last byte, index 6.
        /// </summary>
        public int FetchingSize => 7;

        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 6;
        private static readonly byte[] _fetchingCommand = { 0x1B, 0x69, 0x11, 0x55, 0x54, 0x00, 0x01, 0x00, 0x01 };
        private static readonly byte[] _updatingCommand = { 0x1B, 0x69, 0x11, 0x55, 0x54, 0x01, 0x02, 0x00, 0x01, 0x0 };

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var response = data.ToList();
            // A byte of 3 or more, or a reply that is not exactly seven bytes long, throws rather
            // than returning a label.
            if (response.Count != FetchingSize || !Parameter.ContainsKey(response[ParamFetchPosition]))
            {
                throw new InvalidResponseException("BrightnessCommand");
            }

            return Parameter[response[ParamFetchPosition]];
        }

        /// <summary>
        /// Writes the level into index 9 of a copy of the static buffer. Only "Dark", "Mid" or
        /// "Bright" are accepted.
        /// </summary>
        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            if (Parameter.ContainsValue(value.ToString()))
            {
                var key = Parameter.First(x => x.Value == value).Key;
                result[ParamUpdatePosition] = key;
                return result;
            }
            throw new InvalidResponseException("BrightnessCommand");
        }
    }
}
