/*
 * Reads and sets whether the head check on wake-up is "Off" or "On". ParseResponse looks up the
 * third byte of a three-byte reply in Parameter. An update writes 0 or 1 into index 7, the last
 * byte of a copy of the static update template, and returns that copy.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

using DeviceSettingsTool.Command;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class HeadCheckWhenWakeOnCommand: ISettingCommand
    {
        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {

        {0 , "Off"},
        

        {1 , "On"},
        

        };
        
        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = { 27,105,88,122,50,1,0,0 };
        private static readonly byte[] _fetchingCommand = { 27,105,88,122,49,0,0 };
        public byte[] FetchingCommand(ModelInfo modelInfo) => _fetchingCommand;

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // A reply that is not exactly three bytes long, or whose third byte is neither 0 nor
            // 1, raises InvalidResponseException.
            if ((bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition])))
                throw new InvalidResponseException(nameof(HeadCheckWhenWakeOnCommand));

            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var cmd = _updatingCommand.ToArray();
                
            if (!Parameter.ContainsValue(value.ToString()))
                throw new InvalidResponseException(nameof(HeadCheckWhenWakeOnCommand));
            // Text other than "Off" or "On" was rejected above; "On" yields key 1 and "Off" yields
            // 0.
            var byteValue = Parameter.First(x => x.Value == value).Key;
            cmd[ParamUpdatePosition] = byteValue;
            return cmd;
        }
    }
}
