/*
 * Reads and writes a text setting of up to 108 ASCII bytes. ParseResponse decodes the whole reply
 * as ASCII. UpdatingCommand builds a 9-byte header that holds a two-byte size at indices 5 and 6,
 * followed by the encoded text.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;
using System.Text;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class DisplayQRcodeCommand : ISettingCommand
    {

        private readonly int ParamBytesBeforeDataBytes = 2;
        private readonly int MaxRegisterSize = 108;

        private static readonly int[] ParamUpdateSizePosition = {5,6};
        private static readonly int[] ParamFetchSizePosition = {0,1};

        private static readonly byte[] _updatingCommand =
        {0x1b, 0x69, 0x58, 0x32, 0x32, 0x00, 0x00, 0x00, 0x48};
        
        private static readonly byte[] _fetchingCommand =
        {0x1b, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x48};

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize { get => 2; }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var result = data.ToList();
            // Only the upper bound is checked: an empty reply returns an empty string, and any
            // length from 1 to 108 is decoded in full.
            if (result.Count > MaxRegisterSize)
            {
                throw new InvalidResponseException(nameof(DisplayQRcodeCommand));
            }
            if (result.Count == 0)
            {
                return "";
            }
            return Encoding.ASCII.GetString(result.ToArray());
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {

            var result = _updatingCommand.ToArray();
            // A null Value sends empty text; Encoding.ASCII encodes characters outside ASCII as
            // '?'.
            var sendingText = (value == null) ? "" : value.ToString();
            var dataBytes = Encoding.ASCII.GetBytes(sendingText);
            // The size counts the text plus two bytes, so "ABC" gives 5, and text longer than 108
            // bytes throws; the "ABC" request is 9 + 3 = 12 bytes long.
            var itemSize = dataBytes.Length + ParamBytesBeforeDataBytes;
            if (itemSize > MaxRegisterSize + ParamBytesBeforeDataBytes)
            {
                throw new InvalidResponseException(nameof(DisplayQRcodeCommand));
            }
            var itemSizeBytes = SettingCommandCalculation.ConvertIntIntoLoHi(itemSize);
            result[ParamUpdateSizePosition[0]] = itemSizeBytes[0];
            result[ParamUpdateSizePosition[1]] = itemSizeBytes[1];

            // The header is a copy of the static template with its size bytes just overwritten; the
            // text follows it in a new array.
            return result.Concat(dataBytes).ToArray();
        }
    }
}
