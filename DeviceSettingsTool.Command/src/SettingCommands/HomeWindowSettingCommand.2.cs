/*
 * Produces the read and write commands for a three-way setting and converts the reply byte into a
 * label. Both directions go through the Parameter table, so only its three labels can be read back
 * or written. FetchingCommand's output is sent first and the device's reply is passed to
 * ParseResponse; UpdatingCommand builds a fresh write command from a template on each call.
 */
using DeviceSettingsTool.Command;
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class HomeWindowSettingCommand : ISettingCommand
    {
        /// <summary>
        /// Keys 0x00 to 0x02 are the only bytes accepted in a reply; a label outside this table is
        /// rejected by UpdatingCommand.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
        {
            {0x00, "Status"},
            {0x01, "List"},
            {0x02, "Data"}
        };

        /// <summary>
        /// Index 9 is the last byte of the ten-byte write template, and index 2 is the last byte of
        /// a valid three-byte reply.
        /// </summary>
        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;

        private static readonly byte[] _updatingCommand = new byte[]{
            0x1b, 105, 88, 50, 50, 3, 0, 0, 0x35, 0x00
        };

        private static readonly byte[] _fetchingCommand = new byte[]{
            0x1b, 105, 88, 50, 49, 2, 0, 0, 0x35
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
            // Because || short-circuits, a reply of the wrong length throws before the byte at
            // index 2 is looked up.
            if (bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition]))
            {
                throw new InvalidResponseException("HomeWindowSettingCommand");
            }
            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var cmd = _updatingCommand.ToArray();

            // Example: "List" passes this check and key 0x01 is written at index 9; a label such
            // as "Menu" throws instead.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var byteValue = Parameter.First(x => x.Value == value).Key;
                cmd[ParamUpdatePosition] = byteValue;
                return cmd;
            }

            throw new InvalidResponseException("HomeWindowSettingCommand");
        }
    }
}
