/*
 * Reads and sets a single lock flag as 0 or 1. The reply is four bytes, and its fourth byte is
 * returned as decimal text. An update narrows the given value to 0 or 1, writes it at index 10
 * (the end of the update template) of a copy of the static template, and returns that copy.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

using DeviceSettingsTool.Command;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class LockSettings_MediaCommand : ISettingCommand
    {
        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 4;

        private static readonly int ParamUpdatePosition = 10;
        private static readonly int ParamFetchPosition = 3;
        private static readonly byte[] _updatingCommand = { 27,105,88,50,50,4,0,0,52,9,0 };
        private static readonly byte[] _fetchingCommand = { 27,105,88,50,49,3,0,0,52,9 };

        public byte[] FetchingCommand(ModelInfo modelInfo) => _fetchingCommand;

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // Replies of any length but four throw; four bytes ending in 1 give "1".
            if (bytes.Count != FetchingSize)
                throw new InvalidResponseException(nameof(LockSettings_MediaCommand));

            return bytes[ParamFetchPosition].ToString();
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var cmd = _updatingCommand.ToArray();
            byte newParameter = 0;

            // Strings map to 0 only for exactly "0"; otherwise a null or zero AsInteger gives 0,
            // and any other integer, such as -1, gives 1.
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
