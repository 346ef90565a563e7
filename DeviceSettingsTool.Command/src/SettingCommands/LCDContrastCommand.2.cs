/*
 * Creates the commands that read and write a five-step contrast value and converts between reply
 * bytes and signed labels. The Parameter table is used in both directions: ParseResponse checks a
 * three-byte reply and returns the label for its byte at index 2, and UpdatingCommand writes the
 * key for a label at index 9 of a copied ten-byte template. Each call stands alone, with no state
 * held between them.
 */
using DeviceSettingsTool.Command;
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class LCDContrastCommand : ISettingCommand
    {
        /// <summary>
        /// Each key is the label plus 2, so the range is 0x00 ("-2") to 0x04 ("+2") and 0x02 is
        /// "0"; any byte above 0x04 fails to parse.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
        {
            {0x00, "-2"},
            {0x01, "-1"},
            {0x02, "0"},
            {0x03, "+1"},
            {0x04, "+2"}
        };

        /// <summary>
        /// Index 9 is the last byte of the ten-byte write template, and index 2 is the last byte of
        /// a valid reply.
        /// </summary>
        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;

        private static readonly byte[] _updatingCommand = new byte[]{
            0x1b, 105, 0x58, 0x32, 0x32, 0x03, 0x00, 0x00, 0x1c, 0x00
        };

        private static readonly byte[] _fetchingCommand = new byte[]{
            0x1b, 105, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x1c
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
            // The length is checked before indexing, so a short reply fails with
            // InvalidResponseException rather than an out-of-range error.
            if (bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition]))
            {
                throw new InvalidResponseException("LCDContrastCommand");
            }
            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var cmd = _updatingCommand.ToArray();

            // Labels must match the table text exactly, including the sign: "+1" is accepted and
            // written as 0x03, while "1" is rejected and throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var byteValue = Parameter.First(x => x.Value == value).Key;
                cmd[ParamUpdatePosition] = byteValue;
                return cmd;
            }

            throw new InvalidResponseException("LCDContrastCommand");
        }
    }
}
