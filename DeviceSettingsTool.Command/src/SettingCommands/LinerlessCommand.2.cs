/*
 * Builds the commands that read and write an on/off setting and decodes the device's reply into
 * "On" or "Off". The Parameter table serves both directions: ParseResponse looks up the byte at
 * index 2 of a three-byte reply, and UpdatingCommand copies a ten-byte template and writes the key
 * for the requested label at index 9.
 */
using DeviceSettingsTool.Command;
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class LinerlessCommand : ISettingCommand
    {
        /// <summary>
        /// The entry order does not affect lookups because each label appears only once; 0x00 and
        /// 0x01 are the only bytes accepted.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
        {
            {0x01, "On"},
            {0x00, "Off"}
        };

        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;

        /// <summary>
        /// Write template: index 9, its final byte, is the slot that receives 0x00 or 0x01.
        /// </summary>
        private static readonly byte[] _updatingCommand = new byte[]{
            0x1b, 105, 88, 50, 50, 03, 00, 00, 65, 0x00
        };

        private static readonly byte[] _fetchingCommand = new byte[]{
            0x1b, 105, 88, 50, 49, 02, 00, 00, 65
        };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            // Returns the static array without copying it, so callers must not modify it.
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // A reply whose length is not three throws before any byte is indexed; a third byte
            // other than 0x00 or 0x01 also throws.
            if (bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition]))
            {
                throw new InvalidResponseException("LinerlessCommand");
            }
            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var cmd = _updatingCommand.ToArray();

            // Example: "Off" yields the template with index 9 left at 0x00, and any other label
            // throws InvalidResponseException.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var byteValue = Parameter.First(x => x.Value == value).Key;
                cmd[ParamUpdatePosition] = byteValue;
                return cmd;
            }

            throw new InvalidResponseException("LinerlessCommand");
        }
    }
}
