/*
 * Handles a setting whose reply parsing and request building are both delegated to CommonOptions
 * helpers. Those helpers receive the shared general positions, the shared general switch table and
 * this class's name, along with the local byte templates.
 */
using System.Collections.Generic;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class DisableEditCommand : ISettingCommand
    {
        /// <summary>
        /// The update template is one byte longer than the fetch template, and both carry 0x14 at
        /// index 8.
        /// </summary>
        private static readonly byte[] _updatingCommand =
        {0x1b, 0x69, 0x58, 0x32, 0x32, 0x03, 0x00, 0x00, 0x14, 0x00};
        private static readonly byte[] _fetchingCommand =
        {0x1b, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x14};
        
        public SizeType SizeType { get => SizeType.Fixed; }
        public int FetchingSize { get => 3; }		
		
        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }
        
        public string ParseResponse(IEnumerable<byte> pData, ModelInfo pModelInfo)
        {
            // The expected reply size passed on is FetchingSize, which is 3. GetType().Name
            // supplies the runtime type name, so a derived class reports its own name.
            return CommonOptions.ParseResponseNoDefault(pData
                                                        , FetchingSize
                                                        , CommonOptions.intGeneralParamFetchPosition
                                                        , CommonOptions.dicGeneralSwitchParameter
                                                        , this.GetType().Name);
        }
        
        public byte[] UpdatingCommand(Value pValue, ModelInfo pModelInfo)
        {
            return CommonOptions.UpdatingCommand(pValue
                                                 , CommonOptions.intGeneralParamUpdatePosition
                                                 , _updatingCommand
                                                 , CommonOptions.dicGeneralSwitchParameter
                                                 , this.GetType().Name);
        }
        
        
    }
}
