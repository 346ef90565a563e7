/*
 * Reads and sets an on/off switch. The fixed fetch bytes are sent, and the byte at index 2 of the
 * 3-byte reply is looked up in Parameter; an update copies a 10-byte template and writes the
 * chosen key into its last byte. A reply or a value not found in Parameter throws
 * InvalidResponseException.
 */
namespace DeviceSettingsTool.Command.SettingCommands
{
    using System.Collections.Generic;
    using System.Linq;

    public class AdminPasswordCommand : ISettingCommand
    {
        /// <summary>
        /// One table serves both directions, so an entry added here becomes both readable and
        /// settable.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
                                                                {
                                                                    { 0x00, "OFF" },
                                                                    { 0x01, "ON" },
                                                                };

        /// <summary>
        /// Index 9 is the last byte of the 10-byte update template.
        /// </summary>
        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = { 0x1b, 0x69, 0x58, 0x32, 0x32, 0x03, 0x00, 0x00, 0x1e, 0x00 };
        private static readonly byte[] _fetchingCommand = { 0x1b, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x1e };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            // The shared static array itself is returned, not a copy, so callers must not write
            // into it.
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var value = data.ToList();

            // The length is tested first and || stops there, so a short reply throws instead of
            // indexing out of range.
            if (value.Count != FetchingSize || !Parameter.ContainsKey(value[ParamFetchPosition]))
            {
                throw new Exceptions.InvalidResponseException(nameof(AdminPasswordCommand));
            }

            return Parameter[value[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            // This is a copy of the shared template. Byte 9 carries the switch value.
            byte[] updateCommand = _updatingCommand.ToArray();
            // Matching is by the value's text and is case-sensitive, so text that differs only in
            // case, such as "on", does not match.
            if (Parameter.ContainsValue(value.ToString()))
            {
                byte key = Parameter.First(x => x.Value == value).Key;
                updateCommand[ParamUpdatePosition] = key;
                return updateCommand;
            }
            else
            {
                // Unknown text is rejected rather than replaced with a default.
                throw new Exceptions.InvalidResponseException(nameof(AdminPasswordCommand));
            }
        }
    }
}
