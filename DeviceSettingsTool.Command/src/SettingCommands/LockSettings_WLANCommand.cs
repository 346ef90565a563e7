/*
 * Builds the fixed byte sequences that read and set the on/off wireless LAN lock flag, and reads
 * the flag back. The fetch and update arrays match the other lock classes except at index 9;
 * ParseResponse expects the 4-byte reply set by FetchingSize.
 */
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// Change lock settings of wireless lan
    /// </summary>
    public class LockSettings_WLANCommand : ISettingCommand
    {
        /// <summary>
        /// Index 10 is the last byte of the 11-byte update array, the 0x00 slot that
        /// UpdatingCommand overwrites with the flag.
        /// </summary>
        private static readonly int ParamUpdatePosition = 10;
        private static readonly int ParamFetchPosition = 3;
        private static readonly byte[] _updatingCommand = new byte[]
        {0x1B, 0x69, 0x58, 0x32, 0x32, 0x04, 0x00, 0x00, 0x34, 0x03, 0x00 };
        private static readonly byte[] _fetchingCommand = new byte[]
        {0x1B, 0x69, 0x58, 0x32, 0x31, 0x03, 0x00, 0x00, 0x34, 0x03 };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 4;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            // A reply of any other length than 4, empty included, throws before index 3 is read.
            var dataList = data.ToList();
            if (dataList.Count != FetchingSize)
            {
                throw new Exceptions.InvalidResponseException(nameof(LockSettings_WLANCommand));
            }

            // The byte is returned as decimal text, so 0x00 gives "0".
            return dataList[ParamFetchPosition].ToString();
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var command = _updatingCommand.ToArray();
            byte? updatingValue = null;
            int selectedValue;

            if(value.GetValueType() == typeof(string))
            {
                // Only the exact string "0" clears the flag; any other string sets 0x01.
                updatingValue = (value.AsString() == "0") ? (byte)0x00: (byte)0x01;
            }
            else
            {
                 selectedValue = value.AsInteger() ?? 0;
                // A null integer counts as 0 and clears the flag; any nonzero number, e.g. 7, sets
                // 0x01.
                updatingValue = (selectedValue == 0) ? (byte)0x00 : (byte)0x01;
            }

            command[ParamUpdatePosition] = updatingValue.Value;
            return command;
        }

    }
}
