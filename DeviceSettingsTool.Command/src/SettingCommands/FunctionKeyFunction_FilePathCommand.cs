/*
 * Sends the contents of a file, named by the value, to the printer as the template for the
 * function key. UpdatingCommand reads the whole file, writes its length plus two into offsets 5
 * and 6 of the header, and appends the file bytes. There is nothing to fetch: FetchingCommand
 * returns an empty array and ParseResponse returns an empty string. It matches the feed-key file
 * command except for byte 8, 0x46, and a smaller size limit.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class FunctionKeyFunction_FilePathCommand : ISettingCommand
    {
        static private readonly int[] ParamUpdateSizePosition = { 5, 6 };

        private static readonly byte[] _updatingCommand =
        {
             0x1B, 0x69, 0x58, 0x32, 0x32, 0x00, 0x00, 0x00, 0x46
        };

        private static readonly byte[] _fetchingCommand =
        {
        };

        private readonly int ParamBytesBeforeDataBytes = 2;

        /// <summary>
        /// Files of up to 128 bytes are accepted, half of the feed-key limit.
        /// </summary>
        private readonly int MaxRegisterSize = 128;

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize => 0;


        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }


        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            return "";
        }


        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            bool valid = false;
            // file path content from value
            byte[] bytFileBytes = new byte[0];
            int payloadSize = 0;
            // File.Exists returns false for a missing, empty or unreachable path, which leaves
            // valid false and ends in the exception below.
            if (File.Exists(value.ToString()))
            {
                bytFileBytes = File.ReadAllBytes(value.ToString());

                // An empty file returns an empty array with no header in place of a normal
                // command.
                if (bytFileBytes.Length == 0)
                {
                    // delete function key print template
                    return bytFileBytes;
                }

                payloadSize = bytFileBytes.Length + ParamBytesBeforeDataBytes; // adding the number of bytes following before data

                // For example, a 128-byte file gives a payloadSize of 130, exactly the limit,
                // while a 129-byte file gives 131 and throws.
                if (payloadSize <= MaxRegisterSize + ParamBytesBeforeDataBytes)
                {
                    valid = true;
                }
            }

            if (!valid)
            {
                throw new InvalidResponseException(nameof(FunctionKeyFunction_FilePathCommand));
            }

            // The header is filled in only after the file has passed both checks, with offsets 5
            // and 6 taking the two bytes from ConvertIntIntoLoHi.
            byte[] commandData = _updatingCommand.ToArray();
            byte[] byteLoHi = SettingCommandCalculation.ConvertIntIntoLoHi(payloadSize);
            commandData[ParamUpdateSizePosition[0]] = byteLoHi[0];
            commandData[ParamUpdateSizePosition[1]] = byteLoHi[1];

            return commandData.Concat(bytFileBytes).ToArray();
        }
    }
}
