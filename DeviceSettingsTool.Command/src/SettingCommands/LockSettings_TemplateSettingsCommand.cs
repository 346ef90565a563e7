/*
 * Builds the fixed byte sequences that read and set one on/off template-settings lock flag, and
 * reads the flag back. The fetch and update arrays match the other lock classes except at index 9;
 * ParseResponse expects the 4-byte reply set by FetchingSize.
 */
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// Change lock settings of template settings
    /// </summary>
    public class LockSettings_TemplateSettingsCommand : ISettingCommand
    {
        /// <summary>
        /// Index 10 is the last byte of the 11-byte update array, the 0x00 slot that
        /// UpdatingCommand overwrites with the flag.
        /// </summary>
        private static readonly int ParamUpdatePosition = 10;
        private static readonly int ParamFetchPosition = 3;
        private static readonly byte[] _updatingCommand = new byte[]
        {0x1B, 0x69, 0x58, 0x32, 0x32, 0x04, 0x00, 0x00, 0x34, 0x01, 0x00 };
        private static readonly byte[] _fetchingCommand = new byte[]
        {0x1B, 0x69, 0x58, 0x32, 0x31, 0x03, 0x00, 0x00, 0x34, 0x01 };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 4;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var dataList = data.ToList();
            if (dataList.Count != FetchingSize)
            {
                throw new Exceptions.InvalidResponseException(nameof(LockSettings_TemplateSettingsCommand));
            }

            // The byte is returned as decimal text, so 0x01 gives "1"; it is not checked against 0
            // or 1.
            return dataList[ParamFetchPosition].ToString();
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var command = _updatingCommand.ToArray();
            byte? updatingValue = null;
            int selectedValue;

            if(value.GetValueType() == typeof(string))
            {
                // Only the exact string "0" clears the flag; any other string, such as "1" or
                // "off", sets 0x01.
                updatingValue = (value.AsString() == "0") ? (byte)0x00: (byte)0x01;
            }
            else
            {
                 // A null integer counts as 0 and clears the flag; any nonzero number, e.g. 5 or
                 // -1, sets 0x01.
                 selectedValue = value.AsInteger() ?? 0;
                updatingValue = (selectedValue == 0) ? (byte)0x00 : (byte)0x01;
            }

            command[ParamUpdatePosition] = updatingValue.Value;
            return command;
        }

    }
}
