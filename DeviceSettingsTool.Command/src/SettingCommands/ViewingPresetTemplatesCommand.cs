/*
 * Handles a two-state setting whose Parameter table maps 0x00 to "Off" and 0x01 to "On"; parsing
 * and building updates go to CommonOptions, along with this class's positions, templates and name.
 */
using System.Collections.Generic;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class ViewingPresetTemplatesCommand : ISettingCommand
    {
        public static readonly Dictionary<byte,string> Parameter = new Dictionary<byte, string>() { {0x00, "Off"  }, {0x01, "On" } };
        /// <summary>
        /// The last index of the nine-byte update template.
        /// </summary>
        private static readonly int ParamUpdatePosition = 8;
        /// <summary>
        /// The last index of the six-byte reply that FetchingSize declares.
        /// </summary>
        private static readonly int ParamFetchPosition = 5;
        private static readonly byte[] _updatingCommand = new byte[] { 0x1B, 0x69, 0x11, 0x55, 0x50, 0x01, 0x01, 0x00, 0x00 };
        private static readonly byte[] _fetchingCommand = new byte[] { 0x1B, 0x69, 0x11, 0x55, 0x50, 0x00, 0x00, 0x00 };
        public SizeType SizeType { get => SizeType.Fixed; }
        public int FetchingSize => 6;
        /// <summary>
        /// Every model gets the same shared static array, so callers must not modify it.
        /// </summary>
        public byte[] FetchingCommand(ModelInfo modelInfo) => _fetchingCommand;
        public string ParseResponse(IEnumerable<byte> pData, ModelInfo pModelInfo)
            => CommonOptions.ParseResponseNoDefault(pData, FetchingSize, ParamFetchPosition, Parameter, GetType().Name);
        public byte[] UpdatingCommand(Value pValue, ModelInfo pModelInfo)
            => CommonOptions.UpdatingCommand(pValue, ParamUpdatePosition, _updatingCommand, Parameter, GetType().Name);
    }
}
