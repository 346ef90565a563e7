/*
 * Stores and reads ASCII text for a QR code held by the printer. UpdatingCommand encodes the text,
 * writes its length plus two into offsets 5 and 6 of the header, and appends the text bytes after
 * the header. ParseResponse decodes whatever bytes come back as ASCII. The text is limited to 108
 * bytes in both directions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class DisplayQRcodeCommand : ISettingCommand
    {
        /// <summary>
        /// Offsets 5 and 6 take the two size bytes produced by ConvertIntIntoLoHi; the fetch
        /// offsets 0 and 1 are not read by this class.
        /// </summary>
        static private readonly int[] ParamUpdateSizePosition = { 5, 6 };
        static private readonly int[] ParamFetchSizePosition = { 0, 1 };

        private static readonly byte[] _updatingCommand =
        {
             0x1B, 0x69, 0x58, 0x32, 0x32, 0x00, 0x00, 0x00,
             0x48
        };
        private static readonly byte[] _fetchingCommand =
        {
             0x1B, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00,
             0x48
        };

        /// <summary>
        /// The size written into the header counts these two bytes on top of the text itself.
        /// </summary>
        private readonly int ParamBytesBeforeDataBytes = 2;

        private readonly int MaxRegisterSize = 108;

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize => 2;


        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }


        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var list = data.ToList();
            // Only an over-long reply throws: any length from 1 to 108 is decoded as text, and an
            // empty reply gives an empty string.
            if (list.Count > MaxRegisterSize)
            {
                throw new InvalidResponseException(nameof(DisplayQRcodeCommand));
            }

            if (list.Count == 0)
            {
                return "";
            }

            return Encoding.ASCII.GetString(list.ToArray());
        }


        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            byte[] commandData = _updatingCommand.ToArray();

            // QR code data from value
            var qrcode = value == null ? "" : value.ToString();

            // Encoding.ASCII turns each character outside ASCII into '?', so one character stays
            // one byte and the length check below counts characters.
            byte[] qrcodeInBytes = Encoding.ASCII.GetBytes(qrcode);

            // For example, "ABC" encodes to 3 bytes, so payloadSize is 5; the check allows up to
            // 110, which means at most 108 bytes of text, and a null value gives a size of 2 with
            // no text.
            int payloadSize = qrcodeInBytes.Length + ParamBytesBeforeDataBytes; // adding the number of bytes following before data

            if (payloadSize > MaxRegisterSize + ParamBytesBeforeDataBytes)
            {
                throw new InvalidResponseException(nameof(DisplayQRcodeCommand));
            }

            byte[] byteLoHi = SettingCommandCalculation.ConvertIntIntoLoHi(payloadSize);
            commandData[ParamUpdateSizePosition[0]] = byteLoHi[0];
            commandData[ParamUpdateSizePosition[1]] = byteLoHi[1];

            return commandData.Concat(qrcodeInBytes).ToArray();
        }
    }
}
