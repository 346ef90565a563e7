/*
 * Sends a fixed command that takes no value and checks its five-byte result. There is no fetch
 * command, so FetchingCommand returns null, and ParseResponse only reads the outcome of the
 * update.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class DumpModeCommand : ISettingCommand
    {
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte bytResultSuccess = 0x00;

        private static readonly byte[] _updatingCommand =
        {
            0x1b, 0x69, 0x11, 0x43, 0x44, 0x02, 0x01, 0x00, 0x00
        };

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize => 5;


        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return null;
        }


        public string ParseResponse(IEnumerable<byte> pData, ModelInfo pModelInfo)
        {
            var list = pData.ToList();
            if (list.Count != FetchingSize)
            {
                throw new InvalidResponseException(GetType().Name);
            }

            // Byte 2 holds the result: 0x00 returns null, which means no message, and any other
            // value returns "Error".
            if (list[ParamFetchPosition] != bytResultSuccess)
            {
                return "Error";
            }

            return null;
        }


        /// <summary>
        /// The value and the model are ignored, and every call returns the same nine bytes.
        /// </summary>
        public byte[] UpdatingCommand(Value pValue, ModelInfo pModelInfo)
        {
            return _updatingCommand;
        }
    }
}
