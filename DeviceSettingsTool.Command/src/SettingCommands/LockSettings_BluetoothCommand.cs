/*
 * Reads and sets one lock flag as 0 or 1. The fourth byte of a four-byte reply comes back as
 * decimal text as it stands. An update reduces its input to 0 or 1, writes it to index 10 (the
 * last byte of the update template) of a copy of the static template, and returns that copy.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

using DeviceSettingsTool.Command;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class LockSettings_BluetoothCommand : ISettingCommand
    {
        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 4;

        private static readonly int ParamUpdatePosition = 10;
        private static readonly int ParamFetchPosition = 3;
        private static readonly byte[] _updatingCommand = { 27, 105, 88, 50, 50, 4, 0, 0, 52, 4, 0 };
        private static readonly byte[] _fetchingCommand = { 27,105,88,50,49,3,0,0,52,4 };

        public byte[] FetchingCommand(ModelInfo modelInfo) => _fetchingCommand;

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // A four-byte reply ending in 1 returns "1"; a reply of any other length, including an
            // empty one, throws.
            if (bytes.Count != FetchingSize)
                throw new InvalidResponseException(nameof(LockSettings_BluetoothCommand));

            return bytes[ParamFetchPosition].ToString();
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var cmd = _updatingCommand.ToArray();
            byte newParameter = 0;

            // A string gives 0 only when it is exactly "0", so "1" or "true" give 1; other values
            // give 0 when AsInteger is null or zero and 1 otherwise, so 5 gives 1.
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
