/*
 * Converts the device's clock display format between raw codes 0 to 3 and their display strings.
 * FetchingCommand supplies the read request, ParseResponse turns the fixed three-byte reply into a
 * string, and UpdatingCommand writes the code of a chosen string into the update message.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class TimeFormatCommand : ISettingCommand
    {
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>() { { 0, "01:59(24)" }, { 1, "1:59(24)" }, { 2, "1:59AM" }, { 3, "01:59AM" } };
        static readonly int ParamUpdatePosition = 9;
        static readonly int ParamFetchPosition = 2;
        static readonly byte[] _updatingCommand = new byte[] { 0x1B, 0x69, 0x58, 0x32, 0x32, 0x03, 0x00, 0x00, 0x18, 0x00 };
        static readonly byte[] _fetchingCommand = new byte[] { 0x1B, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x18 };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            List<byte> bytes = data.ToList();
            // A reply must be exactly FetchingSize bytes with a known code at index 2. For
            // example, a third byte of 2 gives "1:59AM", while a third byte of 4 or a two-byte
            // reply throws.
            if (bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition])) throw new InvalidResponseException(nameof(TimeFormatCommand));

            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var updateCommand = _updatingCommand.ToArray();

            if (Parameter.ContainsValue(value.ToString()))
            {
                var param = Parameter.First(x => x.Value == value).Key;
                // The code replaces the last byte of a copy of the shared static template, so every
                // call returns its own array holding its own choice.
                updateCommand[ParamUpdatePosition] = param;

                return updateCommand;
            }

            throw new InvalidResponseException(nameof(TimeFormatCommand));
        }
    }
}
