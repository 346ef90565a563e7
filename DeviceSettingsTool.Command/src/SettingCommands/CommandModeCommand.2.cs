/*
 * Reads and writes the command mode, translating between the eight mode names in Parameter and the
 * device byte. FetchingCommand sends a five-byte request. ParseResponse requires a thirty-two-byte
 * reply and decodes only index 30. UpdatingCommand writes the key at index 5, the last byte of a
 * six-byte template.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class CommandModeCommand : ISettingCommand
    {
        /// <summary>
        /// The keys skip 2, so a reply byte of 2 is treated as invalid and throws.
        /// </summary>
        public static readonly Dictionary<byte, String> Parameter = new Dictionary<byte, String>
        {
            { 0, "ESCP" },
            { 1, "Raster" },
            { 3, "P-touchTemplate" },
            { 4, "CPCLemulation" },
            { 5, "CPCLLinePrintemulation" },
            { 6, "SBPLemulation" },
            { 7, "EPL" },
            { 8, "DPL" },
        };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 32;

        private static readonly int ParamUpdatePosition = 5;
        /// <summary>
        /// Only index 30 of the 32-byte reply is read; the other bytes are ignored by this command.
        /// </summary>
        private static readonly int ParamFetchPosition = 30;
        private static readonly byte[] _fetchingCommand = { 0x1B, 0x69, 0x55, 0x61, 0x01 };
        private static readonly byte[] _updatingCommand = { 0x1B, 0x69, 0x55, 0x61, 0x00, 0x00 };

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var response = data.ToList();
            if (response.Count != FetchingSize || !Parameter.ContainsKey(response[ParamFetchPosition]))
            {
                throw new InvalidResponseException("CommandModeCommand");
            }

            return Parameter[response[ParamFetchPosition]];
        }

        /// <summary>
        /// The mode name must match a table string exactly. The key goes into index 5 of a copy of
        /// the static buffer.
        /// </summary>
        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            if (Parameter.ContainsValue(value.ToString()))
            {
                // Example: "EPL" maps to key 7, giving the template with 7 at index 5.
                var key = Parameter.First(x => x.Value == value).Key;
                result[ParamUpdatePosition] = key;
                return result;
            }
            throw new InvalidResponseException("CommandModeCommand");
        }
    }
}
