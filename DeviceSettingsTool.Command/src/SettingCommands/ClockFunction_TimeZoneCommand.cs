/*
 * Reads and sets a one-byte numeric clock value, with index 4 (0x5A) selecting the option. Reading
 * returns byte 5 of the 6-byte reply as a decimal string, without a table lookup. Writing turns a
 * string or integer into a value from 0 to 255, using 0 for anything unparsable or out of range,
 * and writes it at index 8 of the update template.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class ClockFunction_TimeZoneCommand : ISettingCommand
    {
        private static readonly int ParamUpdatePosition = 8;
        private static readonly int ParamFetchPosition = 5;

        private static readonly byte[] _updatingCommand = new byte[]
        {
            0x1B, 0x69, 0x11, 0x55, 0x5A, 0x01, 0x01, 0x00, 0x00
        };

        private static readonly byte[] _fetchingCommand = new byte[]
        {
            0x1B, 0x69, 0x11, 0x55, 0x5A, 0x00, 0x00, 0x00
        };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize { get { return 6; } }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var rawInput = data.ToList();
            if (rawInput.Count != FetchingSize)
            {
                throw new InvalidResponseException(nameof(ClockFunction_TimeZoneCommand));
            }

            // Any byte is accepted; 0x09 is returned as "9".
            return rawInput[ParamFetchPosition].ToString();
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            // command is a copy of the static template, so each call returns its own array.
            var command = _updatingCommand.ToArray();

            // Both branches reduce the input to an int: "9" gives 9, while "x" and a null integer
            // both give 0.
            var intVal = 0;
            if (value.GetValueType() == typeof(string))
            {
                if (!int.TryParse(value.AsString(), out intVal))
                    intVal = 0;
            }
            else
            {
                var val = value.AsInteger() ?? 0;
                intVal = val > 255 ? 0 : val;
            }
            // The value is limited to one byte: 256 and -1 both become 0 instead of being
            // truncated by the cast.
            command[ParamUpdatePosition] = (intVal > 255 || intVal < 0) ? (byte)0 : (byte)intVal;

            return command;
        }
    }
}
