/*
 * Reads and sets the image printing mode, "SimpleBinary" (0) or "ErrorDiffusion" (1). The
 * printer's reply must be three bytes, and its third byte is mapped through Parameter. An update
 * looks up the byte for the given name, writes it to index 7 (the final byte of the update
 * template) of a copy of the static template, and returns that copy.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

using DeviceSettingsTool.Command;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class JPEGPrintingSettingCommand: ISettingCommand
    {
        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {

        {0 , "SimpleBinary"},
        

        {1 , "ErrorDiffusion"},
        

        };
        
        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = { 27,105,88,74,50,1,0,0 };
        private static readonly byte[] _fetchingCommand = { 27,105,88,74,49,1,0 };
        public byte[] FetchingCommand(ModelInfo modelInfo) => _fetchingCommand;

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // The short-circuit order keeps bytes[2] from being read when the reply has the wrong
            // length; unknown codes also throw.
            if ((bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition])))
                throw new InvalidResponseException(nameof(JPEGPrintingSettingCommand));

            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var cmd = _updatingCommand.ToArray();
                
            if (!Parameter.ContainsValue(value.ToString()))
                throw new InvalidResponseException(nameof(JPEGPrintingSettingCommand));
            // Names are matched as exact, case-sensitive text, so "ErrorDiffusion" maps to 1 while
            // any other spelling was already rejected.
            var byteValue = Parameter.First(x => x.Value == value).Key;
            cmd[ParamUpdatePosition] = byteValue;
            return cmd;
        }
    }
}
