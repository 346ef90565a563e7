/*
 * Sends one fixed four-byte request for both fetching and updating, and reads a five-byte reply as
 * a pass or fail check. ParseResponse returns "Error" when the byte at index 2 is not 0x00 and
 * null when it is, so callers detect success by a null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class CheckPrinterInfoCommand : ISettingCommand
    {

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 5;

        private static readonly int ParamFetchPosition = 2;
        private static readonly Byte bytResultSuccess = 0x00;
        private static readonly byte[] _updatingCommand = { 0x1B, 0x69, 0x58, 0x47 };

        public byte[] FetchingCommand(ModelInfo pModelInfo)
        {
            return _updatingCommand;
        }

        public string ParseResponse(IEnumerable<byte> pData, ModelInfo pModelInfo)
        {
            var response = pData.ToList();

            // A reply of any other length throws before index 2 is read.
            if (response.Count != FetchingSize)
            {
                throw new InvalidResponseException(this.GetType().Name);
            }

            if (response[ParamFetchPosition] != bytResultSuccess)
            {
                return "Error";
            }

            return null;
        }

        public byte[] UpdatingCommand(Value pValue, ModelInfo pModelInfo)
        {
            return _updatingCommand;
        }
    }
}
