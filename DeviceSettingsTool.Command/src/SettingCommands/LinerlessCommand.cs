/*
 * Reads and sets linerless mode as "On" or "Off". A three-byte reply is accepted only if its third
 * byte is 1 or 0, which Parameter maps to the name. An update writes the byte for the given name
 * into index 9, the last byte of a copy of the static update template, and returns that copy.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

using DeviceSettingsTool.Command;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class LinerlessCommand: ISettingCommand
    {
        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        /// <summary>
        /// Entry order does not affect lookups, since each name appears once and First stops at
        /// that match.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {

        {1 , "On"},
        

        {0 , "Off"},
        

        };
        
        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = { 27,105,88,50,50,3,0,0,65,0 };
        private static readonly byte[] _fetchingCommand = { 27,105,88,50,49,2,0,0,65 };
        public byte[] FetchingCommand(ModelInfo modelInfo) => _fetchingCommand;

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            if ((bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition])))
                throw new InvalidResponseException(nameof(LinerlessCommand));

            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var cmd = _updatingCommand.ToArray();
                
            if (!Parameter.ContainsValue(value.ToString()))
                throw new InvalidResponseException(nameof(LinerlessCommand));
            // "On" gives 1 and "Off" gives 0; any other text threw above.
            var byteValue = Parameter.First(x => x.Value == value).Key;
            cmd[ParamUpdatePosition] = byteValue;
            return cmd;
        }
    }
}
