/*
 * Translates the battery charge level between the strings "80" and "100" and a device byte,
 * reading the Parameter table in both directions. ParseResponse checks that the three-byte reply
 * has a known key at index 2 and returns its string. UpdatingCommand looks up the key for the
 * requested string and writes it at index 9 of a ten-byte template.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class BatteryChargeLevelCommand : ISettingCommand
    {
        /// <summary>
        /// Key 1 means "80" and key 0 means "100". Both parsing and updating read this table, so a
        /// new level needs only a new entry.
        /// </summary>
        public static readonly Dictionary<byte, String> Parameter = new Dictionary<byte, String>
        {
            { 1, "80" },
            { 0, "100" },
        };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _fetchingCommand = { 0x1B, 0x69, 0x58, 0x3D, 0x31, 0x02, 0x00, 0x00, 0x00 };
        private static readonly byte[] _updatingCommand = { 0x1B, 0x69, 0x58, 0x3D, 0x32, 0x03, 0x00, 0x00, 0x00, 0x00 };

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var response = data.ToList();
            // An unknown byte is rejected here, so the lookup below cannot miss.
            if (response.Count != FetchingSize || !Parameter.ContainsKey(response[ParamFetchPosition]))
            {
                throw new InvalidResponseException("BatteryChargeLevelCommand");
            }

            return Parameter[response[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            // This is a copy of the static buffer, so the key written at index 9 is not seen by the
            // next update.
            var result = _updatingCommand.ToArray();
            if (Parameter.ContainsValue(value.ToString()))
            {
                var key = Parameter.First(x => x.Value == value).Key;
                result[ParamUpdatePosition] = key;
                return result;
            }
            // Any other string, such as "90", throws the same exception type as a bad reply.
            throw new InvalidResponseException("BatteryChargeLevelCommand");
        }
    }
}
