/*
 * Builds the byte commands that read and write a two-state setting and turns the device's reply
 * back into a label. Parameter is the one table both directions share: ParseResponse maps a reply
 * byte to its label, and UpdatingCommand maps a label back to its byte. A read is FetchingCommand
 * followed by ParseResponse on the reply; a write is a single UpdatingCommand call, and no state
 * is kept between calls.
 */
using DeviceSettingsTool.Command;
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class HeadCheckWhenWakeOnCommand : ISettingCommand
    {
        /// <summary>
        /// Only 0x00 and 0x01 are accepted: any other reply byte, or any label other than these
        /// two, makes parsing or updating throw.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
        {
            {0x00, "Off"},
            {0x01, "On"}
        };

        private static readonly int ParamUpdatePosition = 7;
        private static readonly int ParamFetchPosition = 2;

        /// <summary>
        /// Write template: index 7, its last byte, is the slot that UpdatingCommand overwrites with
        /// the chosen key.
        /// </summary>
        private static readonly byte[] _updatingCommand = new byte[]{
            0x1b, 105, 0x58, 0x7a, 0x32, 0x01, 0x00, 0x00
        };

        private static readonly byte[] _fetchingCommand = new byte[]{
            0x1b, 105, 0x58, 0x7a, 0x31, 0x00, 0x00
        };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            // Returns the shared static array itself, not a copy, so a caller that modifies it
            // changes every later fetch.
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // The length test runs first, so a reply shorter than three bytes throws
            // InvalidResponseException before index 2 is read.
            if (bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition]))
            {
                throw new InvalidResponseException("HeadCheckWhenWakeOnCommand");
            }
            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            // ToArray copies the template, so setting the value leaves the shared static array
            // untouched; for example, "On" yields the template with index 7 set to 0x01.
            var cmd = _updatingCommand.ToArray();

            if (Parameter.ContainsValue(value.ToString()))
            {
                var byteValue = Parameter.First(x => x.Value == value).Key;
                cmd[ParamUpdatePosition] = byteValue;
                return cmd;
            }

            throw new InvalidResponseException("HeadCheckWhenWakeOnCommand");
        }
    }
}
