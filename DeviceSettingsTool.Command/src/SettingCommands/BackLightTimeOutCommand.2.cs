/*
 * Reads and writes a backlight timeout held as one byte. FetchingCommand returns a fixed nine-byte
 * query. ParseResponse expects a three-byte reply and returns the byte at index 2 as a decimal
 * string. UpdatingCommand writes the requested number at index 9 of a ten-byte template, falling
 * back to 0 for anything outside 0 to 255.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class BackLightTimeOutCommand : ISettingCommand
    {
        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _fetchingCommand = { 0x1B, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x31 };
        private static readonly byte[] _updatingCommand = { 0x1B, 0x69, 0x58, 0x32, 0x32, 0x03, 0x00, 0x00, 0x31, 0x00 };

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var response = data.ToList();
            // Any length other than three throws, so a short or empty reply never reaches the
            // index read.
            if (response.Count != FetchingSize)
            {
                throw new InvalidResponseException("BackLightTimeOutCommand");
            }

            return response[ParamFetchPosition].ToString();
        }

        /// <summary>
        /// Returns a copy of the static buffer, so a later call leaves the value byte of a previous
        /// result as it was.
        /// </summary>
        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            int newValue = 0;
            if (value.GetValueType() == typeof(string))
            {
                if (!int.TryParse(value.AsString(), out newValue))
                    newValue = 0;
            }
            else
            {
                var tempValue = value.AsInteger() ?? 0;
                newValue = (tempValue > 255) ? 0 : tempValue;
            }
            // Examples: "30" writes 30, while "300" and "-5" both write 0. Unparsable text and a
            // null integer also end up as 0.
            result[ParamUpdatePosition] = (newValue > 255 || newValue < 0) ? (Byte)0 : (Byte)newValue;

            return result;
        }
    }
}
