/*
 * Reads and sets one lock flag as 0 or 1. ParseResponse turns the fourth byte of a four-byte reply
 * into decimal text. UpdatingCommand reduces its input to 0 or 1, places it at index 10 (the last
 * byte of the update template) of a copy of the static template, and returns that copy.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

using DeviceSettingsTool.Command;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class LockSettings_RemoteUpdateCommand : ISettingCommand
    {
        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 4;

        private static readonly int ParamUpdatePosition = 10;
        private static readonly int ParamFetchPosition = 3;
        private static readonly byte[] _updatingCommand = { 27,105,88,50,50,4,0,0,52,6,0 };
        private static readonly byte[] _fetchingCommand = { 27,105,88,50,49,3,0,0,52,6 };

        public byte[] FetchingCommand(ModelInfo modelInfo) => _fetchingCommand;

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // A reply shorter or longer than four bytes throws; one ending in 0 returns "0".
            if (bytes.Count != FetchingSize)
                throw new InvalidResponseException(nameof(LockSettings_RemoteUpdateCommand));

            return bytes[ParamFetchPosition].ToString();
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var cmd = _updatingCommand.ToArray();
            byte newParameter = 0;

            // For strings, only exactly "0" yields 0, so "1" and "yes" both yield 1; for other
            // values, a null or zero integer yields 0 and any other integer yields 1.
            if (value.GetValueType() == typeof(string))
                newParameter = (value.AsString() == "0") ? (byte)0 : (byte)1;

            else if ((value.AsInteger() ?? 0) == 0)
                newParameter = 0;
            else
                newParameter = 1;

            cmd[ParamUpdatePosition] = newParameter;
            return cmd;
        }
    }
}
