/*
 * Builds and reads a fixed-size exchange for a numeric setting. FetchingCommand returns a constant
 * request, ParseResponse turns a 4-byte reply into decimal text, and UpdatingCommand turns a
 * string or integer Value into a 9-byte request. Both directions use SettingCommandCalculation for
 * the two-byte conversion, with the pair at reply indices 2 and 3 and at request indices 7 and 8.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class DefaultPrintNumberCommand : ISettingCommand
    {
        private static readonly int[] ParamUpdatePosition = {7,8};
        private static readonly int[] ParamFetchPosition = {2,3};

        private static readonly byte[] _updatingCommand =
        {0x1b, 0x69, 0x58, 0x43, 0x32, 0x02, 0x00, 0x00, 0x00};
        
        private static readonly byte[] _fetchingCommand =
        {0x1b, 0x69, 0x58, 0x43, 0x31, 0x00, 0x00};
        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize { get => 4; }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // Any reply other than exactly 4 bytes is rejected before indexing, so the reads at
            // indices 2 and 3 stay in range.
            if (bytes.Count != FetchingSize)
            {
                throw new InvalidResponseException(nameof(DefaultPrintNumberCommand));
            }
            
            return SettingCommandCalculation.ConvertLoHiIntoInt(bytes[ParamFetchPosition[0]], bytes[ParamFetchPosition[1]]).ToString();
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            var num = 0;
            
            // Text that is not an integer falls back to 1, and so does an integer Value that is
            // null; for example "abc" sends 1 and "25" sends 25.
            if (value.GetValueType() == typeof(string))
            {
                if (!int.TryParse(value.AsString(), out num))
                {
                    num = 1;
                }
            }
            else
            {
                num = value.AsInteger() ?? 1;
            } 
            
            // Only values above 999 are replaced, again by 1, so "1500" also sends 1.
            if(num > 999) num = 1;
            
            var param =  SettingCommandCalculation.ConvertIntIntoLoHi(num);
            // Writes into a copy of the shared static template, so every returned array is a new
            // instance and holds its own count.
            for (var i = 0; i < ParamUpdatePosition.Length; i++) {
                result[ParamUpdatePosition[i]] = param[i];
            }

            return result;
        }
    }
}
