/*
 * Sends the program file run from the MENU key: the value is a file path, and the command is a
 * 9-byte header with a size field at indexes 5 and 6 followed by the file's bytes. Nothing is read
 * back, since the fetch command is empty, FetchingSize is 0 and ParseResponse returns an empty
 * string.
 */
using System.IO;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// Set the program file that will be executed when the [MENU] key is pressed
    /// </summary>
    public class MenuKeyFunction_FilePathCommand : ISettingCommand
    {
        private readonly int ParamBytesBeforeDataBytes = 2;
        /// <summary>
        /// Largest file accepted, in bytes: 128 passes, 129 throws.
        /// </summary>
        private readonly int MaxRegisterSize = 128;
        private static readonly int[] ParamUpdateSizePosition = {5, 6};
        private static readonly byte[] _updatingCommand = new byte[]
        {0x1B, 0x69, 0x58, 0x32, 0x32, 0x00, 0x00, 0x00, 0x43 };
        private static readonly byte[] _fetchingCommand = new byte[]
        {};

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 0;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(System.Collections.Generic.IEnumerable<byte> data, ModelInfo modelInfo)
        {
            return "";
        }

        public  byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var isSizeValid = false;
            var file = new byte[0];
            var fileSize = 0;
            if (File.Exists(value.ToString()))
            {
                file = File.ReadAllBytes(value.ToString());
                if (file.Length == 0)
                {
                    // An existing but empty file yields an empty array, so no command is built and
                    // nothing throws.
                    return file;
                }
                // The size field counts the file plus 2, so a 100-byte file gives 102; the test
                // against 128 + 2 equals requiring at most 128 file bytes.
                fileSize = file.Length + ParamBytesBeforeDataBytes;
                if (fileSize <= MaxRegisterSize + ParamBytesBeforeDataBytes)
                {
                    isSizeValid = true;
                }
            }
            // A path that does not exist, or a file over 128 bytes, leaves isSizeValid false and
            // throws.
            if (!isSizeValid)
            {
                throw new Exceptions.InvalidResponseException(nameof(MenuKeyFunction_FilePathCommand));
            }

            var command = _updatingCommand.ToArray();
            // The two bytes from ConvertIntIntoLoHi go to header indexes 5 and 6 in the order
            // returned.
            var convertNumberArray = SettingCommandCalculation.ConvertIntIntoLoHi(fileSize);
            command[ParamUpdateSizePosition[0]] = convertNumberArray[0];
            command[ParamUpdateSizePosition[1]] = convertNumberArray[1];
            // The result is 9 + file length bytes, e.g. 109 for a 100-byte file.
            return command.Concat(file).ToArray();
        }
    }
}
