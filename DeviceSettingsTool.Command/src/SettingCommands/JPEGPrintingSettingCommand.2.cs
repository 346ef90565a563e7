/*
 * Builds commands that read and write a two-option JPEG setting and decodes the reply. The
 * Parameter table links each reply or write byte to its label in both directions. ParseResponse
 * accepts only a three-byte reply whose byte at index 2 is a table key, and UpdatingCommand copies
 * the eight-byte write template and places the key for the requested label at index 7.
 */
using DeviceSettingsTool.Command;
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class JPEGPrintingSettingCommand : ISettingCommand
    {
        /// <summary>
        /// The two accepted labels; their keys 0x00 and 0x01 are the only bytes that parse or are
        /// ever written.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
        {
            {0x00, "SimpleBinary"},
            {0x01, "ErrorDiffusion"}
        };

        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;

        /// <summary>
        /// Write template: index 7 is overwritten with the key for the requested label, while the
        /// other bytes are sent unchanged.
        /// </summary>
        private static readonly byte[] _updatingCommand = new byte[]{
            0x1b, 105, 88, 74, 50, 01, 00, 00
        };

        private static readonly byte[] _fetchingCommand = new byte[]{
            0x1b, 105, 88, 74, 49, 0x01, 0x00
        };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            // Hands out the static array itself, so any change a caller makes to it persists
            // across calls.
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // A reply is accepted only if it is exactly three bytes long and its byte at index 2
            // is 0x00 or 0x01; otherwise InvalidResponseException is thrown.
            if (bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition]))
            {
                throw new InvalidResponseException("JPEGPrintingSettingCommand");
            }
            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var cmd = _updatingCommand.ToArray();

            // Example: "ErrorDiffusion" yields the template with index 7 set to 0x01, and an
            // unknown label throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var byteValue = Parameter.First(x => x.Value == value).Key;
                cmd[ParamUpdatePosition] = byteValue;
                return cmd;
            }

            throw new InvalidResponseException("JPEGPrintingSettingCommand");
        }
    }
}
