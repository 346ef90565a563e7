/*
 * Sends one fixed 4-byte request for both reading and writing, and reports only whether the
 * printer's 5-byte reply signals success. ParseResponse returns null when the byte at index 2 is
 * 0x00, and "Error" for any other value. A reply of any other length throws.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class CheckPrinterInfoCommand : ISettingCommand
    {
        private static readonly int ParamFetchPosition = 2;

        private static readonly byte bytResultSuccess = 0x00;

        private static readonly byte[] _updatingCommand = new byte[]
        {
            0x1B, 0x69, 0x58, 0x47
        };

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize { get { return 5; } }

        public byte[] FetchingCommand(ModelInfo pModelInfo)
        {
            return _updatingCommand;
        }

        /// <summary>
        /// A reply of [.., .., 0x00, .., ..] gives null; 0x05 at index 2 gives "Error".
        /// </summary>
        public string ParseResponse(IEnumerable<byte> pData, ModelInfo pModelInfo)
        {
            var lstRawInput = pData.ToList();
            if (lstRawInput.Count != FetchingSize)
            {
                throw new InvalidResponseException(GetType().Name);
            }

            if (lstRawInput[ParamFetchPosition] != bytResultSuccess)
                return "Error";

            return null;
        }

        /// <summary>
        /// The value and model are ignored, and the same request as FetchingCommand is returned.
        /// </summary>
        public byte[] UpdatingCommand(Value pValue, ModelInfo pModelInfo)
        {
            return _updatingCommand;
        }
    }
}
