/*
 * Reads and sets whether the printer keeps its print log, "Enable" or "Disable". It belongs to the
 * print log command (ESC i X g) and uses no model information, so FetchPrintLogAsync can fetch it
 * with none. ParseResponse looks up the third byte of a three-byte reply in Parameter; an update
 * writes 1 or 0 into index 7, the last byte of a copy of the static update template.
 */
using System.Collections.Generic;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class SavePrinterPrintLogCommand : ISettingCommand
    {
        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            {1 , "Enable"},
            {0 , "Disable"},
        };

        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = { 27,105,88,103,50,1,0,0 };
        private static readonly byte[] _fetchingCommand = { 27,105,88,103,49,0,0 };
        public byte[] FetchingCommand(ModelInfo modelInfo) => _fetchingCommand;

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            return CommonOptions.ParseResponseNoDefault(data, FetchingSize, ParamFetchPosition, Parameter, nameof(SavePrinterPrintLogCommand));
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            return CommonOptions.UpdatingCommand(value, ParamUpdatePosition, _updatingCommand, Parameter, nameof(SavePrinterPrintLogCommand));
        }
    }
}
