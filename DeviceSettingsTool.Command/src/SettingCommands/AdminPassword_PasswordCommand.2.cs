/*
 * Reads and sets a four-digit numeric password carried as ASCII digits. The 6-byte reply holds the
 * digits at indexes 2 to 5, and an update copies a 13-byte template and writes four digits into
 * indexes 9 to 12. A reading that is not a number up to 9999 comes back as an empty string, while
 * an update outside 0 to 9999 throws.
 */
namespace DeviceSettingsTool.Command.SettingCommands
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public class AdminPassword_PasswordCommand : ISettingCommand
    {
        /// <summary>
        /// These are the last four bytes of the 13-byte update template.
        /// </summary>
        private static readonly int[] ParamUpdatePosition = new int[] { 9, 10, 11, 12 };
        /// <summary>
        /// The four bytes after the first two of the reply, which matches FetchingSize of 6.
        /// </summary>
        private static readonly int[] ParamFetchPosition = new int[] { 2, 3, 4, 5 };
        private static readonly byte[] _updatingCommand = { 0x1b, 0x69, 0x58, 0x32, 0x32, 0x06, 0x00, 0x00, 0x1f, 0x00, 0x00, 0x00, 0x00 };
        private static readonly byte[] _fetchingCommand = { 0x1b, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x1f };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 6;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var value = data.ToList();

            if (value.Count != FetchingSize)
            {
                throw new Exceptions.InvalidResponseException(nameof(AdminPassword_PasswordCommand));
            }

            // Takes the bytes at the four fetch indexes in order and decodes them as ASCII, so a
            // reply ending 0x31 0x32 0x33 0x34 gives "1234".
            string returnValue = Encoding.ASCII.GetString(Enumerable.Range(0, ParamFetchPosition.Length).Select(x => value[ParamFetchPosition[x]]).ToArray());

            // The text itself is returned, not the parsed number, so "0042" keeps its leading
            // zeros; bytes that do not parse, such as spaces, give "".
            if (int.TryParse(returnValue, out int result) && result <= 9999)
            {
                return returnValue;
            }
            else
            {
                return "";
            }
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            // A copy, so patching the digits leaves the shared template unchanged for later calls.
            byte[] returnValue = _updatingCommand.ToArray();
            int passValue = 0;

            // A string must parse as an int; any other value must give an integer from AsInteger;
            // either failure throws.
            if (value.GetValueType() == typeof(string))
            {
                if (!int.TryParse(value.AsString(), out passValue))
                {
                    throw new Exceptions.InvalidResponseException(nameof(AdminPassword_PasswordCommand));
                }
            }
            else if (!value.AsInteger().HasValue)
            {
                throw new Exceptions.InvalidResponseException(nameof(AdminPassword_PasswordCommand));
            }
            else
            {
                passValue = value.AsInteger().Value;
            }

            // Checked before formatting so the text always has exactly four digits for the four
            // slots.
            if (passValue < 0 || passValue > 9999)
            {
                throw new Exceptions.InvalidResponseException(nameof(AdminPassword_PasswordCommand));
            }

            // Format "0000" pads with zeros: 42 becomes "0042", which is the bytes 0x30 0x30 0x34
            // 0x32.
            byte[] data = Encoding.ASCII.GetBytes(passValue.ToString("0000"));

            for (int i = 0; i < ParamUpdatePosition.Length; i++)
            {
                returnValue[ParamUpdatePosition[i]] = data[i];
            }

            return returnValue;
        }
    }
}
