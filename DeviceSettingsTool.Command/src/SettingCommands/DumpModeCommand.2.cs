/*
 * Sends a fixed request and reads back a 5-byte status reply, while FetchingCommand returns null.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class DumpModeCommand : ISettingCommand
    {
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte bytResultSuccess = 0x00;

        private static readonly byte[] _updatingCommand =
        {0x1b, 0x69, 0x11, 0x43, 0x44, 0x02, 0x01, 0x00, 0x00};
        
        public SizeType SizeType { get => SizeType.Fixed; }
        public int FetchingSize { get => 5; }		
		
        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            // This setting has no fetch request, so callers get null.
            return null;
        }

        public string ParseResponse(IEnumerable<byte> pData, ModelInfo pModelInfo)
        {
            
            var result = pData.ToList();
            if (result.Count != FetchingSize)
            {
                throw new InvalidResponseException(this.GetType().Name);
            }
            // Index 2 of a 5-byte reply holds the status. Any value other than 0x00 yields
            // "Error", success yields null, and any other reply length throws.
            if (result[ParamFetchPosition] != bytResultSuccess)
            {
                return "Error";
            }
            return null;
        }
        
        public byte[] UpdatingCommand(Value pValue, ModelInfo pModelInfo)
        {
            // The value is ignored, and the static template itself is returned on every call.
            return _updatingCommand;
        }
        
    }
}
