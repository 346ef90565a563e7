/*
 * Reads and sets which home screen the printer shows: "Status", "List" or "Data", coded 0 to 2.
 * ParseResponse maps the third byte of a three-byte reply through Parameter. UpdatingCommand finds
 * the code for the given text, places it at index 9 (the last byte of the update template) of a
 * copy of the static template, and returns that copy.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

using DeviceSettingsTool.Command;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class HomeWindowSettingCommand: ISettingCommand
    {
        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {

        {0 , "Status"},
        

        {1 , "List"},
        

        {2 , "Data"},
        

        };
        
        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = { 27,105,88,50,50,3,0,0,53,0 };
        private static readonly byte[] _fetchingCommand = { 27,105,88,50,49,2,0,0,53 };
        public byte[] FetchingCommand(ModelInfo modelInfo) => _fetchingCommand;

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // A reply of any other length, or with a third byte above 2, throws before the
            // dictionary lookup.
            if ((bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition])))
                throw new InvalidResponseException(nameof(HomeWindowSettingCommand));

            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var cmd = _updatingCommand.ToArray();
                
            if (!Parameter.ContainsValue(value.ToString()))
                throw new InvalidResponseException(nameof(HomeWindowSettingCommand));
            // For "List" the key is 1, so the command sent ends in 1.
            var byteValue = Parameter.First(x => x.Value == value).Key;
            cmd[ParamUpdatePosition] = byteValue;
            return cmd;
        }
    }
}
