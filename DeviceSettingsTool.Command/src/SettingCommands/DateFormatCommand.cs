/*
 * Maps a printer date-format code to a sample date string and back. ParseResponse reads the code
 * from a three-byte reply and returns its sample. UpdatingCommand looks up the code for a sample
 * and writes it into the last byte of the update command. Parameter is the only link between the
 * two directions, so a code added there becomes both readable and writable.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class DateFormatCommand : ISettingCommand
    {
        /// <summary>
        /// Codes 0 to 11 each pair with a sample date that shows the field order, the separator and
        /// the zero padding; for example, code 9 reads "2099/01/31".
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
        {
            { 0, "1/31/2099" },
            { 1, "01/31/2099" },
            { 2, "31/1/2099" },
            { 3, "31/01/2099" },
            { 4, "31.1.2099" },
            { 5, "31.01.2099" },
            { 6, "31-1-2099" },
            { 7, "31-01-2099" },
            { 8, "2099/1/31" },
            { 9, "2099/01/31" },
            { 10, "2099-1-31" },
            { 11, "2099-01-31" },
        };

        /// <summary>
        /// Offset 9 is the final byte of the ten-byte update command, and offset 2 is the last byte
        /// of the three-byte reply.
        /// </summary>
        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;

        private static readonly byte[] _updatingCommand =
        {
            0x1b, 0x69, 0x58, 0x32, 0x32, 0x03, 0x00, 0x00, 0x17, 0x00
        };

        private static readonly byte[] _fetchingCommand =
        {
            0x1b, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x17
        };

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize => 3;


        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }


        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var list = data.ToList();
            // A reply of any other length, or a code outside 0 to 11, throws instead of returning
            // a guessed format.
            if (list.Count != FetchingSize || !Parameter.ContainsKey(list[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(DateFormatCommand));
            }

            return Parameter[list[ParamFetchPosition]];
        }


        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            byte[] commandData = _updatingCommand.ToArray();

            // Only an exact match on one of the sample strings is accepted: "2099/1/31" gives code
            // 8, while "2099/1/1" throws the same exception type used for bad replies.
            if (Parameter.ContainsValue(value.ToString()))
            {
                byte key = Parameter.First(x => x.Value == value).Key;
                commandData[ParamUpdatePosition] = key;
                return commandData;
            }

            throw new InvalidResponseException(nameof(DateFormatCommand));
        }
    }
}
