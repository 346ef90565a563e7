/*
 * Handles the backlight setting with fixed byte sequences. FetchingCommand returns a nine-byte
 * query. ParseResponse and UpdatingCommand pass the three-byte reply or the new Value to
 * CommonOptions helpers. Both helpers get the general switch table, the shared fetch or update
 * position and this class's name.
 */
using DeviceSettingsTool.Command.SettingCommands;

using System.Collections.Generic;

namespace DeviceSettingsTool.Command.SettingCommands
{    
    public class BackLightCommand : ISettingCommand
    {
        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        private static readonly byte[] _fetchingCommand = { 0x1B, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x1B };
        private static readonly byte[] _updatingCommand = { 0x1B, 0x69, 0x58, 0x32, 0x32, 0x03, 0x00, 0x00, 0x1B, 0x00 };
        /// <summary>
        /// Returns the shared static array itself. The query takes no value and does not vary with
        /// the model.
        /// </summary>
        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> pData, ModelInfo pModelInfo)
        {
            return CommonOptions.ParseResponseNoDefault(pData, FetchingSize,
                                                        CommonOptions.intGeneralParamFetchPosition,
                                                        CommonOptions.dicGeneralSwitchParameter,
                                                        this.GetType().Name);
        }

        public byte[] UpdatingCommand(Value pValue, ModelInfo pModelInfo)
        {
            return CommonOptions.UpdatingCommand(pValue, CommonOptions.intGeneralParamUpdatePosition,
                                                 _updatingCommand, CommonOptions.dicGeneralSwitchParameter, this.GetType().Name);
        }
    }
}
