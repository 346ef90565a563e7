/*
 * Reads and sets a one-byte numeric setting. Reading sends the 9-byte query and returns the third
 * byte of a 3-byte reply as a decimal string, with no table lookup. Writing turns a string or
 * integer into a value from 0 to 255, falling back to 0 for anything unparsable or out of range,
 * and writes it at index 9 of the update template.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class BackLightTimeOutCommand : ISettingCommand
    {
        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;

        private static readonly byte[] _updatingCommand = new byte[]
        {
            0x1B, 0x69, 0x58, 0x32, 0x32, 0x03, 0x00, 0x00, 0x31, 0x00
        };

        private static readonly byte[] _fetchingCommand = new byte[]
        {
            0x1B, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x31
        };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize { get { return 3; } }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var rawInput = data.ToList();
            if (rawInput.Count != FetchingSize)
            {
                throw new InvalidResponseException(nameof(BackLightTimeOutCommand));
            }

            // Any byte is accepted; 0x1E is returned as "30".
            return rawInput[ParamFetchPosition].ToString();
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            // command is a copy of the shared static template, so each call returns its own
            // array.
            var command = _updatingCommand.ToArray();

            // Both branches reduce the input to an int: "30" gives 30, while "abc" and a null
            // integer both give 0.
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
            // The range check keeps the value to one byte: 300 becomes 0 instead of being
            // truncated to 44 by the cast, and -5 becomes 0 instead of 251.
            command[ParamUpdatePosition] = (intVal > 255 || intVal < 0) ? (byte)0 : (byte)intVal;

            return command;
        }
    }
}
