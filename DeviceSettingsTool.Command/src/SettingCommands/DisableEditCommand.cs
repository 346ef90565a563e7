/*
 * Reads and writes an on/off switch through shared helpers in CommonOptions, which hold the fetch
 * position, the update position and the switch table. ParseResponse and UpdatingCommand only pass
 * this class's reply size, update bytes and type name to those helpers. Byte 8 of both commands,
 * 0x14, picks this setting.
 */
using System.Collections.Generic;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class DisableEditCommand : ISettingCommand
    {
        private static readonly byte[] _updatingCommand =
        {
            0x1b, 0x69, 0x58, 0x32, 0x32, 0x03, 0x00, 0x00, 0x14, 0x00
        };

        private static readonly byte[] _fetchingCommand =
        {
            0x1b, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x14
        };

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize => 3;


        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }


        public string ParseResponse(IEnumerable<byte> pData, ModelInfo pModelInfo)
        {
            return CommonOptions.ParseResponseNoDefault(
                pData, FetchingSize, CommonOptions.intGeneralParamFetchPosition,
                CommonOptions.dicGeneralSwitchParameter, GetType().Name);
        }


        public byte[] UpdatingCommand(Value pValue, ModelInfo pModelInfo)
        {
            return CommonOptions.UpdatingCommand(
                pValue,
                CommonOptions.intGeneralParamUpdatePosition, _updatingCommand,
                CommonOptions.dicGeneralSwitchParameter, GetType().Name);
        }
    }
}
