/*
 * Converts the measurement unit between raw codes and "inch" or "mm", following the same fetch,
 * parse and update flow as the time format command. The messages differ from those only in the
 * byte at index 8.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class UnitCommand : ISettingCommand
    {
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>() { { 0, "inch" }, { 1, "mm" } };
        static readonly int ParamUpdatePosition = 9;
        static readonly int ParamFetchPosition = 2;
        static readonly byte[] _updatingCommand = new byte[] { 0x1B, 0x69, 0x58, 0x32, 0x32, 0x03, 0x00, 0x00, 0x1A, 0x00 };
        static readonly byte[] _fetchingCommand = new byte[] { 0x1B, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x1A };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            List<byte> bytes = data.ToList();
            // Only a three-byte reply whose third byte is 0 or 1 is accepted; anything else throws
            // InvalidResponseException.
            if (bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition])) throw new InvalidResponseException(nameof(UnitCommand));

            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var updateCommand = _updatingCommand.ToArray();

            // Text that is not "inch" or "mm" skips the lookup and throws. For example, "mm"
            // writes code 1 at index 9 of a copy of the template array.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var param = Parameter.First(x => x.Value == value).Key;
                updateCommand[ParamUpdatePosition] = param;

                return updateCommand;
            }

            throw new InvalidResponseException(nameof(UnitCommand));

        }
    }
}
