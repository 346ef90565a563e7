/*
 * Builds the commands that read and write the device's display language and translates between
 * reply bytes and language labels. Two label tables share the same byte keys, and
 * IsUseSimplifiedChineseDictionary picks one of them from the model info on every parse and every
 * update, so reading and writing on the same model use the same labels. ParseResponse checks a
 * three-byte reply and looks up its byte at index 2, and UpdatingCommand copies a ten-byte
 * template and writes the matching key at index 9.
 */
using DeviceSettingsTool.Command;
using DeviceSettingsTool.Command.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class LanguageCommand : ISettingCommand
    {
        /// <summary>
        /// Default table, used for every model that IsUseSimplifiedChineseDictionary does not
        /// match; key 0x0c is labelled "Chinese".
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
        {
            {0x00, "English"},
            {0x01, "France"},
            {0x02, "Germany"},
            {0x03, "Spain"},
            {0x04, "Portugal"},
            {0x05, "Italy"},
            {0x06, "Netherlands"},
            {0x07, "Denmark"},
            {0x08, "Norway"},
            {0x09, "Sweden"},
            {0x0a, "Finland"},
            {0x0b, "Japanese"},
            {0x0c, "Chinese"},
            {0x0d, "TraditionalChinese"},
            {0x0e, "Polish"}
        };

        /// <summary>
        /// Identical to Parameter except that 0x0c is labelled "SimplifiedChinese", so on matching
        /// models "Chinese" is rejected as an update value and a 0x0c reply parses as
        /// "SimplifiedChinese".
        /// </summary>
        public static readonly Dictionary<byte, string> dicSimplifiedChineseParameter = new Dictionary<byte, string>
        {
            {0x00, "English"},
            {0x01, "France"},
            {0x02, "Germany"},
            {0x03, "Spain"},
            {0x04, "Portugal"},
            {0x05, "Italy"},
            {0x06, "Netherlands"},
            {0x07, "Denmark"},
            {0x08, "Norway"},
            {0x09, "Sweden"},
            {0x0a, "Finland"},
            {0x0b, "Japanese"},
            {0x0c, "SimplifiedChinese"},
            {0x0d, "TraditionalChinese"},
            {0x0e, "Polish"}
        };

        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;

        private static readonly byte[] _updatingCommand = new byte[]{
            0x1b, 105, 88, 50, 50, 3, 0, 0, 25, 0x00
        };

        private static readonly byte[] _fetchingCommand = new byte[]{
            0x1b, 105, 88, 50, 49, 2, 0, 0, 25
        };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();

            // Both tables have the keys 0x00 to 0x0e, so the choice changes only the label that is
            // returned, never whether a reply byte is accepted.
            var dictionary = IsUseSimplifiedChineseDictionary(ref modelInfo) ? dicSimplifiedChineseParameter : Parameter;

            if (bytes.Count != FetchingSize || !dictionary.ContainsKey(bytes[ParamFetchPosition]))
            {
                throw new InvalidResponseException("LanguageCommand");
            }
            return dictionary[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var cmd = _updatingCommand.ToArray();
            // Chosen by the same rule as in ParseResponse, so any label read back from a model is
            // also accepted when it is written to that model.
            var dictionary = IsUseSimplifiedChineseDictionary(ref modelInfo) ? dicSimplifiedChineseParameter : Parameter;

            if (dictionary.ContainsValue(value.ToString()))
            {
                // Example: "Polish" maps to key 0x0e, which is written at index 9, the last byte
                // of the template.
                var byteValue = dictionary.First(x => x.Value == value).Key;
                cmd[ParamUpdatePosition] = byteValue;
                return cmd;
            }

            throw new InvalidResponseException("LanguageCommand");
        }

        /// <summary>
        /// Returns true only when the series code matches Code_RJ3A and the model code matches
        /// Code_E or Code_F, each code converted with Convert.ToChar before the comparison.
        /// pModelInfo is passed by ref but is only read.
        /// </summary>
        private static bool IsUseSimplifiedChineseDictionary(ref ModelInfo pModelInfo)
        {
            if (Convert.ToChar(SeriesCode.Code_RJ3A) == pModelInfo.SeriesCode)
            {
                if (Convert.ToChar(ModelCode.Code_E) == pModelInfo.ModelCode || Convert.ToChar(ModelCode.Code_F) == pModelInfo.ModelCode)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
