/*
 * Reads and sets the length adjustment as an offset from "-4" to "+4". ParseResponse requires a
 * three-byte reply and looks up its third byte in Parameter. UpdatingCommand turns the offset text
 * back into its byte, stores it at index 8 (the final byte of the update template) of a copy of
 * the static template, and returns that copy.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

using DeviceSettingsTool.Command;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class LengthAdjustmentCommand: ISettingCommand
    {
        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        /// <summary>
        /// Codes rise by two per step around 128, so a reply byte of 124 reads "-2" and an odd byte
        /// such as 125 is not listed and throws.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            {120 , "-4"},

            

            {122 , "-3"},

            

            {124 , "-2"},

            

            {126 , "-1"},

            

            {128 , "0"},

            

            {130 , "+1"},

            

            {132 , "+2"},

            

            {134 , "+3"},

            

            {136 , "+4"},

        };
        
        private static readonly int ParamUpdatePosition = 8;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = { 27,105,88,44,50,2,0,32,0 };
        private static readonly byte[] _fetchingCommand = { 27,105,88,44,49,1,0,32 };
        public byte[] FetchingCommand(ModelInfo modelInfo) => _fetchingCommand;

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // A wrong length or an unlisted byte throws; testing the length first guards the
            // index.
            if ((bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition])))
                throw new InvalidResponseException(nameof(LengthAdjustmentCommand));

            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var cmd = _updatingCommand.ToArray();
                
            if (!Parameter.ContainsValue(value.ToString()))
                throw new InvalidResponseException(nameof(LengthAdjustmentCommand));
            // For example, "+3" finds key 134, which is written at index 8.
            var byteValue = Parameter.First(x => x.Value == value).Key;
            cmd[ParamUpdatePosition] = byteValue;
            return cmd;
        }
    }
}
