/*
 * Reads and writes a four-digit admin password carried as ASCII digit bytes. The reply must be 6
 * bytes long with the digits at indexes 2 to 5, and the update template takes its digits at
 * indexes 9 to 12. Both position arrays are walked in order, so the first digit goes to the lowest
 * index.
 */
using DeviceSettingsTool.Command.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// パスワード設定コマンド
    /// </summary>
    public class AdminPassword_PasswordCommand : ISettingCommand
    {
        private static readonly int[] ParamUpdatePosition = { 9, 10, 11, 12 };

        private static readonly int[] ParamFetchPosition = { 2, 3, 4, 5 };

        private static readonly byte[] _updatingCommand = { 0x1b, 0x69, 0x58, 0x32, 0x32, 0x06, 0x00, 0x00, 0x1f, 0x00, 0x00, 0x00, 0x00 };

        private static readonly byte[] _fetchingCommand = { 0x1b, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x1f };

        public SizeType SizeType
        {
            get { return SizeType.Fixed; }
        }

        public int FetchingSize
        {
            get { return 6; }
        }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var parsedData = data.ToList();

            if (parsedData.Count != (this.FetchingSize))
            {
                throw new InvalidResponseException(this.GetType().Name);
            }

            // Takes the bytes at the four fetch positions in order and decodes them as ASCII. For
            // example, the codes for '1', '2', '3' and '4' at indexes 2 to 5 give "1234".
            string password = Encoding.ASCII.GetString(Enumerable.Range(0, ParamFetchPosition.Length).Select(x => parsedData[ParamFetchPosition[x]]).ToArray());

            int password_int = 0;

            // The text is returned exactly as received, so "0042" stays "0042". Anything that does
            // not parse as an integer gives the empty string instead of an exception.
            if (Int32.TryParse(password, out password_int) && password_int <= 9999)
            {
                return password;
            }
            else
            {
                return "";
            }
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var command = _updatingCommand.ToArray();

            int password_int = 0;

            // A string value must parse as an integer. Otherwise the Value must hold an Int32, and
            // any other type, or an empty value, throws.
            if (value.GetValueType() == typeof(string))
            {
                if (!Int32.TryParse(value.AsString(), out password_int))
                {
                    throw new InvalidResponseException(this.GetType().Name);
                }
            }
            else if (value.AsInteger() == null)
            {
                throw new InvalidResponseException(this.GetType().Name);
            }
            else
            {
                password_int = value.AsInteger().Value;
            }

            // Only 0 to 9999 fit into the four digit positions.
            if (password_int < 0 || 9999 < password_int)
            {
                throw new InvalidResponseException(this.GetType().Name);
            }

            // The "0000" format pads to four digits, so 42 becomes "0042", and each of its four
            // ASCII codes fills one update position.
            byte[] password_Byte = Encoding.ASCII.GetBytes(password_int.ToString("0000"));

            for (int i = 0; i < ParamUpdatePosition.Length; i++)
            {
                command[ParamUpdatePosition[i]] = password_Byte[i];
            }

            return command;
        }
    }
}
