/*
 * Reads and sets a number held in one byte with no scaling. The reply is a single byte returned as
 * decimal text, and an update writes the number into the last byte of a 6-byte template, sending 0
 * for text that does not parse, a value with no integer, or anything outside 0 to 255.
 */
namespace DeviceSettingsTool.Command.SettingCommands
{
    using System.Collections.Generic;
    using System.Linq;

    public class AutoSleepCommand : ISettingCommand
    {
        private static readonly int ParamUpdatePosition = 5;
        private static readonly int ParamFetchPosition = 0;
        private static readonly byte[] _updatingCommand = { 0x1b, 0x69, 0x55, 0x67, 0x00, 0x00 };
        private static readonly byte[] _fetchingCommand = { 0x1b, 0x69, 0x55, 0x67, 0x01 };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 1;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var value = data.ToList();

            if (value.Count != FetchingSize)
            {
                throw new Exceptions.InvalidResponseException(nameof(AutoSleepCommand));
            }

            // A byte of 30 reads as "30".
            return value[ParamFetchPosition].ToString();
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            byte[] updateCommand = _updatingCommand.ToArray();
            int setValue = 0;

            if (value.GetValueType() == typeof(string))
            {
                if (!int.TryParse(value.AsString(), out setValue))
                {
                    setValue = 0;
                }
            }
            else
            {
                // A value with no integer becomes 0.
                int newValue = value.AsInteger() ?? 0;
                // A large integer is zeroed, not wrapped: 300 sends 0x00, not 300 mod 256.
                setValue = newValue > byte.MaxValue ? 0 : newValue;
            }

            // A string such as "300" or "-5" parses without trouble and is caught here, sent as
            // 0x00.
            updateCommand[ParamUpdatePosition] = (setValue > byte.MaxValue || setValue < byte.MinValue) ? (byte)0x00 : (byte)setValue;

            return updateCommand;
        }
    }
}
