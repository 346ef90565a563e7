/*
 * Reads and writes the date format, where each of twelve keys is labelled by how a sample date
 * looks in that format. FetchingCommand returns a nine-byte query. ParseResponse requires a
 * three-byte reply and decodes index 2. UpdatingCommand writes the key at index 9 of a ten-byte
 * template, and its templates share the layout of the other three-byte settings here, differing in
 * the ninth byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class DateFormatCommand : ISettingCommand
    {
        /// <summary>
        /// Labels differ in order, separator and zero padding, so "1/31/2099" (key 0) and
        /// "01/31/2099" (key 1) are separate formats. A caller must pick the label whose padding it
        /// wants.
        /// </summary>
        public static readonly Dictionary<byte, String> Parameter = new Dictionary<byte, String>
        {
            {  0, "1/31/2099" },
            {  1, "01/31/2099" },
            {  2, "31/1/2099" },
            {  3, "31/01/2099" },
            {  4, "31.1.2099" },
            {  5, "31.01.2099" },
            {  6, "31-1-2099" },
            {  7, "31-01-2099" },
            {  8, "2099/1/31" },
            {  9, "2099/01/31" },
            { 10, "2099-1-31" },
            { 11, "2099-01-31" },
        };

        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize => 3;

        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _fetchingCommand = { 0x1B, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x17 };
        private static readonly byte[] _updatingCommand = { 0x1B, 0x69, 0x58, 0x32, 0x32, 0x03, 0x00, 0x00, 0x17, 0x00 };

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var response = data.ToList();
            // Bytes of 12 and above have no label and throw.
            if (response.Count != FetchingSize || !Parameter.ContainsKey(response[ParamFetchPosition]))
            {
                throw new InvalidResponseException("DateFormatCommand");
            }

            return Parameter[response[ParamFetchPosition]];
        }

        /// <summary>
        /// Input that is not one of the twelve sample strings throws. A valid key goes into index 9
        /// of a copy of the static buffer.
        /// </summary>
        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            if (Parameter.ContainsValue(value.ToString()))
            {
                // Example: "2099-01-31" gives key 11, written at index 9.
                var key = Parameter.First(x => x.Value == value).Key;
                result[ParamUpdatePosition] = key;
                return result;
            }
            throw new InvalidResponseException("DateFormatCommand");
        }
    }
}
