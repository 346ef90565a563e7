/*
 * Reads and sets a switch setting through the shared CommonOptions helpers, supplying only its own
 * byte templates and the 3-byte reply size. ParseResponse and UpdatingCommand both pass the
 * general switch table and the general fetch and update positions, so the name-to-byte mapping
 * comes from CommonOptions. The class name reaches each helper through GetType().Name.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class BackLightCommand : ISettingCommand
    {
        /// <summary>
        /// Among the 0x32-family update templates in this set, index 8 (here 0x1B) is the only byte
        /// that differs between settings.
        /// </summary>
        private static readonly byte[] _updatingCommand = new byte[]
        {
            0x1B, 0x69, 0x58,  0x32, 0x32, 0x03, 0x00, 0x00, 0x1B, 0x00
        };

        private static readonly byte[] _fetchingCommand = new byte[]
        {
            0x1B, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x1B
        };

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize => 3;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> pData, ModelInfo pModelInfo)
        {
            // FetchingSize fixes the expected reply length at 3; checking the reply and mapping
            // its byte to a name happen inside the helper.
            return CommonOptions.ParseResponseNoDefault(pData
                                            , FetchingSize
                                            , CommonOptions.intGeneralParamFetchPosition
                                            , CommonOptions.dicGeneralSwitchParameter
                                            , GetType().Name);
        }

        public byte[] UpdatingCommand(Value pValue, ModelInfo pModelInfo)
        {
            return CommonOptions.UpdatingCommand(pValue
                                            , CommonOptions.intGeneralParamUpdatePosition
                                            , _updatingCommand
                                            , CommonOptions.dicGeneralSwitchParameter
                                            , GetType().Name);
        }
    }
}
