/*
 * Builds an update request that uploads a file's bytes, taking the file path from the Value's
 * text. FetchingCommand returns an empty array, and ParseResponse always returns an empty string.
 * UpdatingCommand reads the file, checks its length, writes a two-byte size into a copy of the
 * 9-byte header and appends the file contents.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;


namespace DeviceSettingsTool.Command.SettingCommands
{
    public class FeedKeyFunction_FilePathCommand : ISettingCommand
    {
        private readonly int ParamBytesBeforeDataBytes = 2;
        private readonly int MaxRegisterSize = 256;

        private static readonly int[] ParamUpdateSizePosition = {5,6};

        private static readonly byte[] _updatingCommand =
        {0x1b, 0x69, 0x58, 0x32, 0x32, 0x00, 0x00, 0x00, 0x02};
        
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
                // An existing but empty file returns that empty array at once, with no header.
                if (bytFileBytes.Length == 0)
                {
                    return bytFileBytes;
                }

                // The size counts the file plus two bytes, so files of up to 256 bytes pass; a
                // 100-byte file gives a size of 102 and a 109-byte result.
                num_registration_data_size = bytFileBytes.Length + ParamBytesBeforeDataBytes;
                if (num_registration_data_size <= MaxRegisterSize + ParamBytesBeforeDataBytes) 
                {
                    b_return_result = true;
                }
            }

            // A missing file and an oversized file both reach this point and throw; read errors
            // from File.ReadAllBytes propagate.
            if (!b_return_result)
            {
                throw new InvalidResponseException(nameof(FeedKeyFunction_FilePathCommand));
            }

            // The size is written into a copy of the static header, then the file bytes are
            // appended in a new array.
            var result = _updatingCommand.ToArray();
            var param =  SettingCommandCalculation.ConvertIntIntoLoHi(num_registration_data_size);
            result[ParamUpdateSizePosition[0]] = param[0];
            result[ParamUpdateSizePosition[1]] = param[1];

            return result.Concat(bytFileBytes).ToArray();
        }
    }
}
