/*
 * Reads and writes which contents are selected, mapping 0 to 3 to PrinterTransferData,
 * PrinterSettings, UsageLog and All. FetchingCommand returns a seven-byte query. ParseResponse
 * needs a three-byte reply and decodes the byte at index 2. UpdatingCommand writes the key at
 * index 7, the last byte of an eight-byte template.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class ContentsCommand : ISettingCommand
    {
        public static readonly Dictionary<byte, String> Parameter = new Dictionary<byte, String>
        {
            { 0, "PrinterTransferData" },
            { 1, "PrinterSettings" },
            { 2, "UsageLog" },
            { 3, "All" },
        };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        /// <summary>
        /// Index 7 is the final byte of the eight-byte template, unlike the ten-byte templates
        /// whose value sits at index 9.
        /// </summary>
        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _fetchingCommand = { 0x1B, 0x69, 0x58, 0x6F, 0x31, 0x01, 0x00 };
        private static readonly byte[] _updatingCommand = { 0x1B, 0x69, 0x58, 0x6F, 0x32, 0x01, 0x00, 0x00 };

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var response = data.ToList();
            // A byte of 4 or higher has no entry and throws, as does a reply that is not three
            // bytes.
            if (response.Count != FetchingSize || !Parameter.ContainsKey(response[ParamFetchPosition]))
            {
                throw new InvalidResponseException("ContentsCommand");
            }

            return Parameter[response[ParamFetchPosition]];
        }

        /// <summary>
        /// The name must match a table string exactly. The key is written into a copy of the static
        /// buffer, which the next call leaves alone.
        /// </summary>
        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            if (Parameter.ContainsValue(value.ToString()))
            {
                // Example: "UsageLog" gives key 2 at index 7.
                var key = Parameter.First(x => x.Value == value).Key;
                result[ParamUpdatePosition] = key;
                return result;
            }
            throw new InvalidResponseException("ContentsCommand");
        }
    }
}
