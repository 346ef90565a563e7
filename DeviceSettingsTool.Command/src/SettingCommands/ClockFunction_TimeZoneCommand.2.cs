/*
 * Reads and writes a time zone setting as a raw byte, with no lookup table. ParseResponse requires
 * a six-byte reply and returns the byte at index 5 as a decimal string, so any value from 0 to 255
 * passes. UpdatingCommand accepts text or an integer and writes it at index 8 of a nine-byte
 * template, using 0 when the number does not fit a byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class ClockFunction_TimeZoneCommand : ISettingCommand
    {
        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 6;

        private static readonly int ParamUpdatePosition = 8;
        private static readonly int ParamFetchPosition = 5;
        private static readonly byte[] _fetchingCommand = { 0x1B, 0x69, 0x11, 0x55, 0x5A, 0x00, 0x00, 0x00 };
        private static readonly byte[] _updatingCommand = { 0x1B, 0x69, 0x11, 0x55, 0x5A, 0x01, 0x01, 0x00, 0x00 };

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var response = data.ToList();
            if (response.Count != FetchingSize)
            {
                throw new InvalidResponseException("ClockFunction_TimeZoneCommand");
            }

            // There is no range check here, so a reply byte of 200 yields "200".
            return response[ParamFetchPosition].ToString();
        }

        /// <summary>
        /// Returns a copy of the static buffer, so each call sets index 8 of its own array.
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
            // Examples: string "9" writes 9, and "-3" parses but fails this test and writes 0.
            // Integer 256 was already set to 0 above.
            result[ParamUpdatePosition] = (newValue > 255 || newValue < 0) ? (Byte)0 : (Byte)newValue;

            return result;
        }
    }
}
