/*
 * Converts a four-option setting between one-byte codes and the texts "Disable",
 * "ProgramSettings", "PrintTemplate" and "Cut". A 3-byte reply is decoded from its byte at index
 * 2. An update request is a copy of a 10-byte template with the code for the given text at index
 * 9, and the fetch request is constant.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class FunctionKeyFunctionCommand : ISettingCommand
    {
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            { 0x00, "Disable" },
            { 0x01, "ProgramSettings" },
            { 0x02, "PrintTemplate" },
            { 0x03, "Cut" }
        };

        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;
        
        /// <summary>
        /// Both templates match the feed key command's templates except at index 8, which holds
        /// 0x45 here.
        /// </summary>
        private static readonly byte[] _updatingCommand =
        {0x1b, 0x69, 0x58, 0x32, 0x32, 0x02, 0x00, 0x00, 0x45, 0x00};
        
        private static readonly byte[] _fetchingCommand =
        {0x1b, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x45};

        public SizeType SizeType { get => SizeType.Fixed; }
        public int FetchingSize { get => 3; }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();
            // A reply of another length, or with a code above 0x03, throws.
            if (bytes.Count != FetchingSize || !Parameter.ContainsKey(bytes[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(FunctionKeyFunctionCommand));
            }

            return Parameter[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            // For example, "PrintTemplate" puts 0x02 at index 9; unlisted text throws.
            if (Parameter.ContainsValue(value.ToString()))
            {
                var key = Parameter.First(x => x.Value == value).Key;
                // The code goes into index 9 of a copy of the static template, which the next call
                // leaves alone.
                result[ParamUpdatePosition] = key;
                return result;
            }

            throw new InvalidResponseException(nameof(FunctionKeyFunctionCommand));
        }
    }
}
