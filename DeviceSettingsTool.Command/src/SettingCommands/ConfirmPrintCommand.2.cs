/*
 * Reads and writes an on/off confirm-print setting with the Parameter table. It uses the
 * three-byte reply layout shared by several settings here: the value is at index 2 of the reply
 * and at index 9 of a ten-byte update. The fetch and update templates share their ninth byte,
 * 0x13, and this byte differs between commands that use this layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class ConfirmPrintCommand : ISettingCommand
    {
        public static readonly Dictionary<byte, String> Parameter = new Dictionary<byte, String>
        {
            { 0, "Off" },
            { 1, "On" },
        };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _fetchingCommand = { 0x1B, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x13 };
        private static readonly byte[] _updatingCommand = { 0x1B, 0x69, 0x58, 0x32, 0x32, 0x03, 0x00, 0x00, 0x13, 0x00 };

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var response = data.ToList();
            // Byte 0 reads "Off" and byte 1 reads "On". Any other byte, or a reply that is not
            // three bytes, throws.
            if (response.Count != FetchingSize || !Parameter.ContainsKey(response[ParamFetchPosition]))
            {
                throw new InvalidResponseException("ConfirmPrintCommand");
            }

            return Parameter[response[ParamFetchPosition]];
        }

        /// <summary>
        /// Only "Off" or "On" are accepted. The result is a copy of the static buffer, which the
        /// next call leaves alone.
        /// </summary>
        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            if (Parameter.ContainsValue(value.ToString()))
            {
                // Example: "On" gives key 1, written at index 9.
                var key = Parameter.First(x => x.Value == value).Key;
                result[ParamUpdatePosition] = key;
                return result;
            }
            throw new InvalidResponseException("ConfirmPrintCommand");
        }
    }
}
