/*
 * Reads and writes an on/off clock setting through the Parameter table. FetchingCommand returns a
 * fixed eight-byte query. ParseResponse requires a six-byte reply and decodes the byte at index 5.
 * UpdatingCommand writes key 1 or 0 at index 8, the last byte of a nine-byte template.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class ClockFunction_ClockCommand : ISettingCommand
    {
        public static readonly Dictionary<byte, String> Parameter = new Dictionary<byte, String>
        {
            { 1, "On" },
            { 0, "Off" },
        };

        public SizeType SizeType => SizeType.Fixed;

        /// <summary>
        /// The reply is six bytes with the value in its final byte, so the fetch and update
        /// positions differ from the three-byte settings.
        /// </summary>
        public int FetchingSize => 6;

        private static readonly int ParamUpdatePosition = 8;
        private static readonly int ParamFetchPosition = 5;
        private static readonly byte[] _fetchingCommand = { 0x1B, 0x69, 0x11, 0x55, 0x43, 0x00, 0x00, 0x00 };
        private static readonly byte[] _updatingCommand = { 0x1B, 0x69, 0x11, 0x55, 0x43, 0x01, 0x01, 0x00, 0x00 };

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var response = data.ToList();
            // Any byte other than 0 or 1 at index 5, or a wrong length, throws. ParseResponse
            // therefore only returns "On" or "Off".
            if (response.Count != FetchingSize || !Parameter.ContainsKey(response[ParamFetchPosition]))
            {
                throw new InvalidResponseException("ClockFunction_ClockCommand");
            }

            return Parameter[response[ParamFetchPosition]];
        }

        /// <summary>
        /// Only "On" or "Off" are accepted. The key goes into a copy of the static buffer,
        /// which the next call leaves alone.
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
            throw new InvalidResponseException("ClockFunction_ClockCommand");
        }
    }
}
