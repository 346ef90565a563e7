/*
 * Reads and writes the auto power-off time used while connected over USB, stored as one byte
 * holding the time divided by 10. FetchingCommand sends a fixed 6-byte request, and ParseResponse
 * scales byte 2 of the 3-byte reply by 10. UpdatingCommand scales the number down and writes it
 * into the last byte of the 7-byte template.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// 自動電源オフ時間(USB接続時)設定コマンド
    /// </summary>
    public class AutoPowerOffInUSBConnectCommand : ISettingCommand
    {
        private static readonly int ParamUpdatePosition = 6;

        private static readonly int ParamFetchPosition = 2;

        private static readonly byte[] _updatingCommand = { 0x1b, 0x69, 0x55, 0x41, 0x00, 0x00, 0x00 };

        private static readonly byte[] _fetchingCommand = { 0x1b, 0x69, 0x55, 0x41, 0x01, 0x00 };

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
            get { return 3; }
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

            // A reply byte of 3 reads as "30"; a reply of any length other than 3 throws before
            // this point.
            return (parsedData[ParamFetchPosition] * 10).ToString();
        }

        //
        // <see cref="ISettingCommand.UpdatingCommand"/>
        //
        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var command = _updatingCommand.ToArray();

            int auto_Power_Off_Val = 0;

            // String input is parsed as an integer, and unparsable text becomes 0. Other input
            // must hold an Int32, and a value above 2550 or a missing integer also becomes 0.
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
                auto_Power_Off_Val = (auto_Power_Off_OK > 2550) ? 0 : auto_Power_Off_OK;
            }

            // For example, 30 becomes 3 and 39 also becomes 3, so ParseResponse later reports "30"
            // for both.
            auto_Power_Off_Val = auto_Power_Off_Val / 10;
            // Only quotients from 0 to 255 are written; a negative one is replaced by 0.
            command[ParamUpdatePosition] = (auto_Power_Off_Val > 255 || auto_Power_Off_Val < 0) ? (byte)0 : (byte)auto_Power_Off_Val;

            return command;
        }
    }
}
