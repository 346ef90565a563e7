/*
 * Reads and sets the display contrast as an offset from "-2" to "+2", coded 0 to 4 in order. The
 * third byte of a three-byte reply is looked up in Parameter. An update writes the code for the
 * given offset into index 9, the last byte of a copy of the static update template, and returns
 * that copy.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

using DeviceSettingsTool.Command;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class LCDContrastCommand: ISettingCommand
    {
        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            {0 , "-2"},

            

            {1 , "-1"},

            

            {2 , "0"},

            

            {3 , "+1"},

            

            {4 , "+2"},

        };
        
        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = { 27,105,88,50,50,3,0,0,28,0 };
        private static readonly byte[] _fetchingCommand = { 27,105,88,50,49,2,0,0,28 };
        public byte[] FetchingCommand(ModelInfo modelInfo) => _fetchingCommand;

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // A reply that is not three bytes long, or whose third byte exceeds 4, throws
            // InvalidResponseException.
            if ((bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition])))
                throw new InvalidResponseException(nameof(LCDContrastCommand));

            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var cmd = _updatingCommand.ToArray();
                
            if (!Parameter.ContainsValue(value.ToString()))
                throw new InvalidResponseException(nameof(LCDContrastCommand));
            // Offsets are matched as text including the sign, so "+1" gives 3 while a plain "1"
            // fails the check above.
            var byteValue = Parameter.First(x => x.Value == value).Key;
            cmd[ParamUpdatePosition] = byteValue;
            return cmd;
        }
    }
}
