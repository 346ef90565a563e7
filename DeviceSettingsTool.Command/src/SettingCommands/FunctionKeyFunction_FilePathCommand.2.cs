/*
 * Uploads the contents of a file named by the Value's text as a single update request.
 * FetchingCommand gives an empty array, FetchingSize is 0, and ParseResponse always yields an
 * empty string. UpdatingCommand reads the file, limits it to 128 bytes, writes the size into
 * indices 5 and 6 of a copy of the 9-byte header and appends the bytes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;


namespace DeviceSettingsTool.Command.SettingCommands
{
    public class FunctionKeyFunction_FilePathCommand : ISettingCommand
    {
        private readonly int ParamBytesBeforeDataBytes = 2;
        private readonly int MaxRegisterSize = 128;

        private static readonly int[] ParamUpdateSizePosition = {5,6};

        private static readonly byte[] _updatingCommand =
        {0x1b, 0x69, 0x58, 0x32, 0x32, 0x00, 0x00, 0x00, 0x46};
        
        private static readonly byte[] _fetchingCommand =
        {};

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize { get => 0; }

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

            var b_return_result = false;
            var bytFileBytes = new byte[] {};
            var num_registration_data_size = 0;
            if (File.Exists(value.ToString()))
            {
                bytFileBytes = File.ReadAllBytes(value.ToString());
                // An empty file is returned as its empty byte array, without any header.
                if (bytFileBytes.Length == 0)
                {
                    return bytFileBytes;
                }

                // The size is the file length plus two; a 128-byte file gives 130 and a 137-byte
                // request, and a 129-byte file throws.
                num_registration_data_size = bytFileBytes.Length + ParamBytesBeforeDataBytes;
                if (num_registration_data_size <= MaxRegisterSize + ParamBytesBeforeDataBytes) 
                {
                    b_return_result = true;
                }
            }

            // This point is reached with the flag unset when the file is missing or too large.
            if (!b_return_result)
            {
                throw new InvalidResponseException(nameof(FunctionKeyFunction_FilePathCommand));
            }

            // The header is a copy of the static template; its size bytes are written on each
            // call.
            var result = _updatingCommand.ToArray();
            var param =  SettingCommandCalculation.ConvertIntIntoLoHi(num_registration_data_size);
            result[ParamUpdateSizePosition[0]] = param[0];
            result[ParamUpdateSizePosition[1]] = param[1];

            return result.Concat(bytFileBytes).ToArray();
        }
    }
}
