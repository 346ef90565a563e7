/*
 * Translates the half-cut adjustment between printer bytes and the offsets "-2" to "+2".
 * FetchingCommand returns a fixed query, and ParseResponse reads the third byte of a three-byte
 * reply through Parameter. UpdatingCommand finds the byte for the given offset, writes it into
 * index 8 of a copy of the static update template, and returns that copy.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

using DeviceSettingsTool.Command;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class HalfCutAdjustmentCommand: ISettingCommand
    {
        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        /// <summary>
        /// Each step in the offset is seven in the byte, centred on 128, so a reply byte of 135
        /// reads as "+1".
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            {114 , "-2"},

            

            {121 , "-1"},

            

            {128 , "0"},

            

            {135 , "+1"},

            

            {142 , "+2"},

        };
        
        private static readonly int ParamUpdatePosition = 8;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = { 27,105,88,44,50,2,0,36,0 };
        private static readonly byte[] _fetchingCommand = { 27,105,88,44,49,1,0,36 };
        public byte[] FetchingCommand(ModelInfo modelInfo) => _fetchingCommand;

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // Count is tested first so that bytes[2] is never read on a short reply; an empty reply
            // or an unlisted byte throws.
            if ((bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition])))
                throw new InvalidResponseException(nameof(HalfCutAdjustmentCommand));

            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var cmd = _updatingCommand.ToArray();
                
            if (!Parameter.ContainsValue(value.ToString()))
                throw new InvalidResponseException(nameof(HalfCutAdjustmentCommand));
            // The ContainsValue check above ensures First finds an entry; for example "+2" gives
            // 142, which lands at index 8.
            var key = Parameter.First(x => x.Value == value).Key;
            cmd[ParamUpdatePosition] = key;
            return cmd;
        }
    }
}
