/*
 * Builds the read and write commands for an on/off lock flag. ParseResponse accepts any four-byte
 * reply and returns its byte at index 3 as decimal text. UpdatingCommand reduces the given value
 * to 0 or 1 and places it at index 10 of a fresh copy of the eleven-byte template. No input to
 * UpdatingCommand makes it throw, and nothing is stored between calls.
 */
using DeviceSettingsTool.Command;
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class LockSettings_CustomQRcodeCommand : ISettingCommand
    {
        private static readonly int ParamUpdatePosition = 10;
        private static readonly int ParamFetchPosition = 3;

        /// <summary>
        /// The templates match those of the other lock commands except at index 9; index 10 starts
        /// at 0 and is replaced on each write.
        /// </summary>
        private static readonly byte[] _updatingCommand = new byte[]{
            0x1b, 105, 0x58, 0x32, 0x32, 0x4, 0x0, 0x0, 0x34, 0xa, 0x0
        };

        private static readonly byte[] _fetchingCommand = new byte[]{
            0x1b, 105, 0x58, 0x32, 0x31, 0x3, 0x0, 0x0, 0x34, 0xa
        };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 4;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // A wrong-length reply throws; a reply of the right length is never rejected, whatever
            // its content.
            if (bytes.Count != FetchingSize)
            {
                throw new InvalidResponseException("LockSettings_CustomQRcodeCommand");
            }
            // For example, a reply whose byte at index 3 is 0x00 gives "0", and 0x02 gives "2",
            // because there is no mapping to on or off.
            return bytes[ParamFetchPosition].ToString();
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var cmd = _updatingCommand.ToArray();

            byte newParameter = 0;

            if (value.GetValueType() == typeof(string))
            {
                // The string must be exactly "0" to produce 0, so " 0" or "false" produce 1.
                newParameter = (value.AsString() == "0") ? (byte)0 : (byte)1;
            }
            else
            {
                // A null AsInteger result is treated as 0, so the flag is cleared; any nonzero
                // integer becomes 1.
                newParameter = (value.AsInteger() ?? 0) == 0 ? (byte)0 : (byte)1;
            }

            cmd[ParamUpdatePosition] = newParameter;

            return cmd;
        }
    }
}
