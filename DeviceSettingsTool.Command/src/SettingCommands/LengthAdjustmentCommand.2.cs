/*
 * Builds the commands that read and write a nine-step length adjustment and maps between reply
 * bytes and signed labels. The Parameter table serves both directions: ParseResponse turns the
 * byte at index 2 of a three-byte reply into a label, and UpdatingCommand writes a label's key at
 * index 8 of a copied nine-byte template. Any reply byte outside the table is rejected rather than
 * interpolated.
 */
using DeviceSettingsTool.Command;
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class LengthAdjustmentCommand : ISettingCommand
    {
        /// <summary>
        /// Keys run from 0x78 to 0x88 in steps of 2, with 0x80 as "0" and each step worth one unit,
        /// so "-3" is 0x80 minus 2 times 3, which is 0x7a. Odd bytes such as 0x81 are not keys and
        /// fail to parse.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
        {
            {0x78, "-4"},
            {0x7a, "-3"},
            {0x7c, "-2"},
            {0x7e, "-1"},
            {0x80, "0"},
            {0x82, "+1"},
            {0x84, "+2"},
            {0x86, "+3"},
            {0x88, "+4"}
        };

        /// <summary>
        /// Index 8 is the last byte of the nine-byte write template; the fetch template is one byte
        /// shorter.
        /// </summary>
        private static readonly int ParamUpdatePosition = 8;
        private static readonly int ParamFetchPosition = 2;

        private static readonly byte[] _updatingCommand = new byte[]{
            0x1b, 105, 88, 44, 50, 2, 0, 0x20, 0x00
        };

        private static readonly byte[] _fetchingCommand = new byte[]{
            0x1b, 105, 88, 44, 49, 1, 0, 0x20
        };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // The reply must be exactly three bytes and its byte at index 2 must be one of the
            // nine even keys; otherwise InvalidResponseException is thrown.
            if (bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition]))
            {
                throw new InvalidResponseException("LengthAdjustmentCommand");
            }
            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var cmd = _updatingCommand.ToArray();

            // Labels must match exactly, including the sign: "+4" is written as 0x88, while "4"
            // throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var byteValue = Parameter.First(x => x.Value == value).Key;
                cmd[ParamUpdatePosition] = byteValue;
                return cmd;
            }

            throw new InvalidResponseException("LengthAdjustmentCommand");
        }
    }
}
