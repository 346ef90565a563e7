/*
 * Reads and writes the auto sleep time as a single raw byte, without the divide-by-10 scaling the
 * power-off commands use. The reply is exactly one byte and is returned as its decimal text.
 * UpdatingCommand writes the requested number into the last byte of the 6-byte update template.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// オートスリープ時間設定コマンド
    /// </summary>
    public class AutoSleepCommand : ISettingCommand
    {
        private static readonly int ParamUpdatePosition = 5;

        private static readonly int ParamFetchPosition = 0;

        private static readonly byte[] _updatingCommand = { 0x1b, 0x69, 0x55, 0x67, 0x00, 0x00 };

        private static readonly byte[] _fetchingCommand = { 0x1b, 0x69, 0x55, 0x67, 0x01 };

        //
        // <see cref="ISettingCommand.SizeType"/>
        //
        public SizeType SizeType
        {
            get { return SizeType.Fixed; }
        }

        //
        // <see cref="ISettingCommand.FetchingSize"/>
        //
        public int FetchingSize
        {
            get { return 1; }
        }

        //
        // <see cref="ISettingCommand.FetchingCommand"/>
        //
        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        //
        // <see cref="ISettingCommand.ParseResponse"/>
        //
        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var parsedData = data.ToList();

            if (parsedData.Count != FetchingSize)
            {
                throw new InvalidResponseException(this.GetType().Name);
            }

            // There is no multiplier, so a reply byte of 30 reads as "30".
            return parsedData[ParamFetchPosition].ToString();
        }

        //
        // <see cref="ISettingCommand.UpdatingCommand"/>
        //
        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var command = _updatingCommand.ToArray();

            int auto_Sleep_Val = 0;

            // Unparsable text becomes 0, and so does a value that is not an Int32 or an Int32
            // above 255.
            if (value.GetValueType() == typeof(string))
            {
                if (!int.TryParse(value.AsString(), out auto_Sleep_Val))
                {
                    auto_Sleep_Val = 0;
                }
            }
            else
            {
                int auto_Sleep_OK = value.AsInteger() ?? 0;
                auto_Sleep_Val = (auto_Sleep_OK > 255) ? 0 : auto_Sleep_OK;
            }

            // The number is stored unchanged, so 30 is sent as 30. Parsed text above 255, or any
            // negative number, is sent as 0.
            command[ParamUpdatePosition] = (auto_Sleep_Val > 255 || auto_Sleep_Val < 0) ? (byte)0 : (byte)auto_Sleep_Val;

            return command;
        }
    }
}
