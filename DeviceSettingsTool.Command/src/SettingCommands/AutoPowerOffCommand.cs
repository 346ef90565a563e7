/*
 * Reads and writes an auto power-off time that travels as one byte holding the time divided by 10.
 * ParseResponse takes byte 30 of a 32-byte reply and multiplies it by 10. UpdatingCommand divides
 * the requested number by 10 and writes it into the last byte of the 6-byte update template,
 * turning unusable input into 0.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// 自動電源オフ時間 (USB/Bluetooth/無線LAN接続)設定コマンド
    /// </summary>
    public class AutoPowerOffCommand : ISettingCommand
    {
        private static readonly int ParamUpdatePosition = 5;

        private static readonly int ParamFetchPosition = 30;

        private static readonly byte[] _updatingCommand = { 0x1b, 0x69, 0x55, 0x41, 0x00, 0x00 };

        private static readonly byte[] _fetchingCommand = { 0x1b, 0x69, 0x55, 0x41, 0x01 };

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
            get { return 32; }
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

            // A stored byte of 6 reads as "60", and the largest possible result is "2550".
            return (parsedData[ParamFetchPosition] * 10).ToString();
        }

        //
        // <see cref="ISettingCommand.UpdatingCommand"/>
        //
        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var command = _updatingCommand.ToArray();

            int auto_Power_Off_Val = 0;

            // Text that does not parse as an integer becomes 0. A non-string value that is not an
            // Int32, or an Int32 above 2550, also becomes 0.
            if (value.GetValueType() == typeof(string))
            {
                if (!int.TryParse(value.AsString(), out auto_Power_Off_Val))
                {
                    auto_Power_Off_Val = 0;
                }
            }
            else
            {
                int auto_Power_Off_OK = value.AsInteger() ?? 0;
                auto_Power_Off_Val = (auto_Power_Off_OK > 2550)? 0 : auto_Power_Off_OK;
            }

            // Integer division truncates toward zero: 65 becomes 6, while 5 and -5 both become 0.
            auto_Power_Off_Val = auto_Power_Off_Val / 10;
            // Results outside 0 to 255, such as -2 from -20, are sent as 0.
            command[ParamUpdatePosition] = (auto_Power_Off_Val > 255 || auto_Power_Off_Val < 0) ? (byte)0 : (byte)auto_Power_Off_Val;

            return command;
        }
    }
}
