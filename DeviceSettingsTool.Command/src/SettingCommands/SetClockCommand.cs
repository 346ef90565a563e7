/*
 * Sets the printer's clock from the 14-digit "yyyyMMddHHmmss" text that the date-time panels build,
 * sent as ASCII after the 8-byte update template. DeviceCommunicator never reads it back, and the
 * command file leaves it out; reading returns bytes 5 to 18 of the 19-byte reply as text.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class SetClockCommand : ISettingCommand
    {
        private static readonly int ParamFetchPosition = 5;
        private static readonly int ParamLength = 14;

        private static readonly byte[] _updatingCommand = new byte[]
        {
            0x1B, 0x69, 0x11, 0x55, 0x44, 0x01, 0x0E, 0x00
        };

        private static readonly byte[] _fetchingCommand = new byte[]
        {
            0x1B, 0x69, 0x11, 0x55, 0x44, 0x00, 0x00, 0x00
        };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize { get { return ParamFetchPosition + ParamLength; } }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var rawInput = data.ToList();
            if (rawInput.Count != FetchingSize)
            {
                throw new InvalidResponseException(nameof(SetClockCommand));
            }

            return Encoding.ASCII.GetString(rawInput.Skip(ParamFetchPosition).ToArray());
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var text = value?.AsString();
            if (text == null || text.Length != ParamLength || !text.All(char.IsAsciiDigit))
            {
                throw new InvalidResponseException(nameof(SetClockCommand));
            }

            return _updatingCommand.Concat(Encoding.ASCII.GetBytes(text)).ToArray();
        }
    }
}
