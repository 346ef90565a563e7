/*
 * Reads and sets a two-choice power-on behaviour. The byte at index 30 of a 32-byte reply is
 * looked up in Parameter, and an update copies a 6-byte template and writes the key into its last
 * byte; unknown replies or values throw.
 */
namespace DeviceSettingsTool.Command.SettingCommands
{
    using System.Collections.Generic;
    using System.Linq;

    public class AutoPowerOnCommand : ISettingCommand
    {
        /// <summary>
        /// One table serves both directions, so an entry added here becomes both readable and
        /// settable.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
                                                                {
                                                                    { 0x00, "None" },
                                                                    { 0x01, "WakeOnAC" },
                                                                };

        private static readonly int ParamUpdatePosition = 5;
        /// <summary>
        /// Only index 30 of the 32-byte reply is read; the other bytes are ignored.
        /// </summary>
        private static readonly int ParamFetchPosition = 30;
        private static readonly byte[] _updatingCommand = { 0x1b, 0x69, 0x55, 0x70, 0x00, 0x00 };
        private static readonly byte[] _fetchingCommand = { 0x1b, 0x69, 0x55, 0x70, 0x01 };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 32;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var value = data.ToList();

            // The count is tested first, so a short reply throws before index 30 is touched.
            if (value.Count != FetchingSize || !Parameter.ContainsKey(value[ParamFetchPosition]))
            {
                throw new Exceptions.InvalidResponseException(nameof(AutoPowerOnCommand));
            }

            return Parameter[value[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            // This is a copy of the shared template. Byte 5 carries the switch value.
            byte[] updateCommand = _updatingCommand.ToArray();
            // Only "None" or "WakeOnAC" pass, matched case-sensitively.
            if (Parameter.ContainsValue(value.ToString()))
            {
                byte key = Parameter.First(x => x.Value == value).Key;
                updateCommand[ParamUpdatePosition] = key;
                return updateCommand;
            }
            else
            {
                throw new Exceptions.InvalidResponseException(nameof(AutoPowerOnCommand));
            }
        }
    }
}
