/*
 * Packs a local file's contents into one write command. Nothing is read back: the fetching request
 * is empty, the reply size is 0, and ParseResponse returns an empty string. UpdatingCommand treats
 * the value as a path, puts a length into a copied nine-byte header and appends the file bytes
 * after it.
 */
using System.Linq;
using System.IO;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// 設定コマンド：プログラムファイルの格納
    /// </summary>
    public class MenuKeyFunction_FilePathCommand : ISettingCommand
    {
        private readonly int ParamBytesBeforeDataBytes = 2;
        private readonly int MaxRegisterSize = 128;

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize => 0;

        private static readonly int[] ParamUpdateSizePosition = { 5, 6, };
        private static readonly byte[] _updatingCommand = new byte[] { 0x1B, 0x69, 0x58, 0x32, 0x32, 0x00, 0x00, 0x00, 0x43, };
        private static readonly byte[] _fetchingCommand = new byte[] { };

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(System.Collections.Generic.IEnumerable<byte> data, ModelInfo modelInfo)
        {
            return "";
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            bool result = false;
            var paramUpdate = new byte[0];
            var updatingSize = 0;

            if (File.Exists(value.ToString()))
            {
                paramUpdate = File.ReadAllBytes(value.ToString());
                // A file that exists but is empty yields an empty array, not a header with a zero
                // length.
                if (paramUpdate.Length == 0)
                {
                    return paramUpdate;
                }
                updatingSize = paramUpdate.Length + ParamBytesBeforeDataBytes;
                // The size counts the file bytes plus two, so files of up to 128 bytes are
                // allowed: a 100-byte file gives 102 and a 128-byte file gives 130, while a
                // 129-byte file exceeds the limit.
                if (updatingSize <= MaxRegisterSize + ParamBytesBeforeDataBytes)
                {
                    result = true;
                }
            }
            // Missing and oversized files both throw here.
            if (!result)
            {
                throw new Exceptions.InvalidResponseException("MenuKeyFunction_FilePathCommand");
            }
            var ret = _updatingCommand.ToArray();
            var size = SettingCommandCalculation.ConvertIntIntoLoHi(updatingSize);
            ret[ParamUpdateSizePosition[0]] = size[0];
            ret[ParamUpdateSizePosition[1]] = size[1];
            // Concat builds a new array, and the header bytes are written into a copy of the
            // static array.
            return ret.Concat(paramUpdate).ToArray();
        }

    }
}
