/*
 * Reads and writes a default print count held in two bytes. ParseResponse takes bytes 2 and 3 of a
 * four-byte reply and combines them with SettingCommandCalculation.ConvertLoHiIntoInt.
 * UpdatingCommand turns a number into two bytes with ConvertIntIntoLoHi and places them at offsets
 * 7 and 8 of the update command.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class DefaultPrintNumberCommand : ISettingCommand
    {
        /// <summary>
        /// The offsets work in pairs: element 0 of each array takes the first byte from the
        /// conversion helper, and element 1 takes the second.
        /// </summary>
        private static readonly int[] ParamUpdatePosition = { 7, 8 };
        private static readonly int[] ParamFetchPosition = { 2, 3 };

        private static readonly byte[] _updatingCommand =
        {
            0x1b, 0x69, 0x58, 0x43, 0x32, 0x02, 0x00, 0x00, 0x00
        };

        private static readonly byte[] _fetchingCommand =
        {
            0x1b, 0x69, 0x58, 0x43, 0x31, 0x00, 0x00
        };

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize => 4;


        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }


        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var list = data.ToList();
            // Only the length is checked here, so any two-byte value is accepted and returned as
            // decimal text.
            if (list.Count != FetchingSize)
            {
                throw new InvalidResponseException(nameof(DefaultPrintNumberCommand));
            }

            return SettingCommandCalculation.ConvertLoHiIntoInt(list[ParamFetchPosition[0]], list[ParamFetchPosition[1]])
                .ToString();
        }


        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            byte[] commandData = _updatingCommand.ToArray();
            int updateValue = 0;
            // A string value is parsed as an integer and falls back to 1 when parsing fails, as
            // with "abc"; any other value uses AsInteger and also falls back to 1 when that gives
            // null.
            if (value.GetValueType() == typeof(string))
            {
                if (!int.TryParse(value.AsString(), out updateValue))
                {
                    updateValue = 1;
                }
            }
            else
            {
                updateValue = value.AsInteger() ?? 1;
            }

            // Counts above 999 fall back to 1, so 1500 is sent as 1 and 999 is sent unchanged;
            // nothing here changes zero or negative numbers.
            if (updateValue > 999)
            {
                updateValue = 1;
            }

            var byteLoHi = SettingCommandCalculation.ConvertIntIntoLoHi(updateValue);
            for (int j = 0; j < ParamUpdatePosition.Length; ++j)
            {
                commandData[ParamUpdatePosition[j]] = byteLoHi[j];
            }

            return commandData;
        }
    }
}
