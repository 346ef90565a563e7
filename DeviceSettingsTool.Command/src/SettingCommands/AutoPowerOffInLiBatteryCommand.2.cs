/*
 * Reads and sets an auto power-off time in units of ten. The unit count sits at index 2 of a
 * 3-byte reply and is shown multiplied by 10; an update divides the number by 10 and writes it
 * into the last byte of a 7-byte template, sending 0 for bad or out-of-range input.
 */
namespace DeviceSettingsTool.Command.SettingCommands
{
    using System.Collections.Generic;
    using System.Linq;

    public class AutoPowerOffInLiBatteryCommand : ISettingCommand
    {
        private static readonly int ParamUpdatePosition = 6;
        private static readonly int ParamFetchPosition = 2;
        /// <summary>
        /// Differs from AutoPowerOffInUSBConnectCommand's template only at byte 5, 0x01 here and
        /// 0x00 there; the fetch bytes differ at byte 5 in the same way.
        /// </summary>
        private static readonly byte[] _updatingCommand = { 0x1b, 0x69, 0x55, 0x41, 0x00, 0x01, 0x00 };
        private static readonly byte[] _fetchingCommand = { 0x1b, 0x69, 0x55, 0x41, 0x01, 0x01 };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var value = data.ToList();

            if (value.Count != FetchingSize)
            {
                throw new Exceptions.InvalidResponseException(nameof(AutoPowerOffInLiBatteryCommand));
            }

            // A byte of 12 reads as "120".
            return (value[ParamFetchPosition] * 10).ToString();
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            byte[] updateCommand = _updatingCommand.ToArray();
            int setValue = 0;

            // An unparsable string gives 0. An integer over 2550 becomes 0 before dividing, like a
            // string whose tenth is over 255.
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
                setValue = newValue > byte.MaxValue * 10 ? 0 : newValue;
            }

            // Integer division truncates: 125 sends 12, which reads back as "120".
            setValue /= 10;

            // Negatives end up as 0: "-30" gives -3 and is sent as 0x00.
            updateCommand[ParamUpdatePosition] = (setValue > byte.MaxValue || setValue < byte.MinValue) ? (byte)0x00 : (byte)setValue;

            return updateCommand;
        }
    }
}
