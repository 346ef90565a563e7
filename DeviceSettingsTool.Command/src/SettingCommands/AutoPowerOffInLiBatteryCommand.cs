/*
 * Reads and writes the battery-powered auto power-off time as one byte holding the time divided by
 * 10. Its templates differ from AutoPowerOffInUSBConnectCommand's only in the byte at index 5. The
 * reply is 3 bytes with the value at index 2, not the 32-byte reply AutoPowerOffCommand reads.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// 自動電源オフ時間(リチウムイオン・電池使用時)設定コマンド
    /// </summary>
    public class AutoPowerOffInLiBatteryCommand : ISettingCommand
    {
        /// <summary>
        /// The last byte of the 7-byte update template; the byte at index 5 before it is what sets
        /// this command apart from the USB variant.
        /// </summary>
        private static readonly int ParamUpdatePosition = 6;

        private static readonly int ParamFetchPosition = 2;

        private static readonly byte[] _updatingCommand = { 0x1b, 0x69, 0x55, 0x41, 0x00, 0x01, 0x00 };

        private static readonly byte[] _fetchingCommand = { 0x1b, 0x69, 0x55, 0x41, 0x01, 0x01 };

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

            // Byte 2 is scaled by 10, so 12 gives "120".
            return (parsedData[ParamFetchPosition] * 10).ToString();
        }

        //
        // <see cref="ISettingCommand.UpdatingCommand"/>
        //
        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var command = _updatingCommand.ToArray();

            int auto_Power_Off_Val = 0;

            // Non-numeric text, a value that is not an Int32, and any Int32 above 2550 all become 0
            // before scaling.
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

            // The division truncates: 125 is sent as 12 and read back as "120", so the ones digit
            // is lost.
            auto_Power_Off_Val = auto_Power_Off_Val / 10;
            // A negative quotient, such as -3 from -35, is sent as 0.
            command[ParamUpdatePosition] = (auto_Power_Off_Val > 255 || auto_Power_Off_Val < 0) ? (byte)0 : (byte)auto_Power_Off_Val;

            return command;
        }
    }
}
