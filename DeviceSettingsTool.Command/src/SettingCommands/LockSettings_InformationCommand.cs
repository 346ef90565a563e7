/*
 * Reads and sets one lock flag, reported and accepted as 0 or 1. ParseResponse returns the fourth
 * byte of a four-byte reply as decimal text. UpdatingCommand maps its input to 0 or 1, stores it
 * at index 10 (the last byte of the update template) of a copy of the static template, and
 * returns that copy.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

using DeviceSettingsTool.Command;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class LockSettings_InformationCommand : ISettingCommand
    {
        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 4;

        private static readonly int ParamUpdatePosition = 10;
        private static readonly int ParamFetchPosition = 3;
        private static readonly byte[] _updatingCommand = { 27, 105, 88, 50, 50, 4, 0, 0, 52, 2, 0 };
        private static readonly byte[] _fetchingCommand = { 27,105,88,50,49,3,0,0,52,2 };

        public byte[] FetchingCommand(ModelInfo modelInfo) => _fetchingCommand;

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // A reply must be exactly four bytes or it throws; a final byte of 1 reads as "1".
            if (bytes.Count != FetchingSize)
                throw new InvalidResponseException(nameof(LockSettings_InformationCommand));

            return bytes[ParamFetchPosition].ToString();
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var cmd = _updatingCommand.ToArray();
            byte newParameter = 0;

            // Only the exact string "0" gives 0 among strings, so "off" gives 1; a null or zero
            // integer gives 0, and any other integer gives 1.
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
