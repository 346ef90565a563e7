/*
 * Reads and sets the printer's menu language as one of fifteen names coded 0 to 14. The names come
 * from two tables that differ only at code 12. IsUseSimplifiedChineseDictionary picks between the
 * tables from the series and model codes in ModelInfo. ParseResponse and UpdatingCommand both
 * consult it, so a name read from a printer can be sent back unchanged. Parsing maps the third
 * byte of a three-byte reply; updating writes the code into index 9 of a copy of the static update
 * template and returns that copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;


namespace DeviceSettingsTool.Command.SettingCommands
{
    public class LanguageCommand : ISettingCommand
    {
        public SizeType SizeType => SizeType.Fixed;
        public int FetchingSize => 3;

        /// <summary>
        /// This is the default table, used unless the model check selects the other one; here code
        /// 12 reads as "Chinese".
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            {0, "English"},

            {1, "France"},

            {2, "Germany"},

            {3, "Spain"},

            {4, "Portugal"},

            {5, "Italy"},

            {6, "Netherlands"},

            {7, "Denmark"},

            {8, "Norway"},

            {9, "Sweden"},

            {10, "Finland"},

            {11, "Japanese"},

            {12, "Chinese"},

            {13, "TraditionalChinese"},

            {14, "Polish"},
        };

        /// <summary>
        /// It has the same codes as Parameter, except that 12 reads as "SimplifiedChinese".
        /// </summary>
        public static readonly Dictionary<byte, string> dicSimplifiedChineseParameter = new Dictionary<byte, string>()
        {
            {0, "English"},

            {1, "France"},

            {2, "Germany"},

            {3, "Spain"},

            {4, "Portugal"},

            {5, "Italy"},

            {6, "Netherlands"},

            {7, "Denmark"},

            {8, "Norway"},

            {9, "Sweden"},

            {10, "Finland"},

            {11, "Japanese"},

            {12, "SimplifiedChinese"},

            {13, "TraditionalChinese"},

            {14, "Polish"},
        };

        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _updatingCommand = { 27, 105, 88, 50, 50, 3, 0, 0, 25, 0 };
        private static readonly byte[] _fetchingCommand = { 27, 105, 88, 50, 49, 2, 0, 0, 25 };

        public byte[] FetchingCommand(ModelInfo modelInfo) => _fetchingCommand;

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var bytes = data.ToList();

            var pDictLanguage = Parameter;

            // A reply byte of 12 therefore returns "SimplifiedChinese" on the selected models and
            // "Chinese" on all others.
            if (IsUseSimplifiedChineseDictionary(ref modelInfo))
                pDictLanguage = LanguageCommand.dicSimplifiedChineseParameter;

            // The length check runs before the index, so an empty or short reply throws rather
            // than going out of range.
            if ((bytes.Count != FetchingSize || !pDictLanguage.ContainsKey(bytes[ParamFetchPosition])))
                throw new InvalidResponseException(nameof(LanguageCommand));

            return pDictLanguage[bytes[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var cmd = _updatingCommand.ToArray();

            var pDictLanguage = Parameter;

            // With the alternate table, "Chinese" is not a listed name and is rejected below;
            // those models must be given "SimplifiedChinese".
            if (IsUseSimplifiedChineseDictionary(ref modelInfo))
                pDictLanguage = LanguageCommand.dicSimplifiedChineseParameter;

            if (!pDictLanguage.ContainsValue(value.ToString()))
                throw new InvalidResponseException(nameof(LanguageCommand));
            // For example, "Polish" gives 14, which is written at index 9.
            var byteValue = pDictLanguage.First(x => x.Value == value).Key;
            cmd[ParamUpdatePosition] = byteValue;
            return cmd;
        }

        //簡体字を使用する辞書を利用するかどうか
        private static bool IsUseSimplifiedChineseDictionary(ref ModelInfo pModelInfo)
        {
            // Returns true only when the series code matches SeriesCode.Code_RJ3A and the model
            // code is Code_E or Code_F, each compared after conversion to char.
            if (Convert.ToChar(SeriesCode.Code_RJ3A) == pModelInfo.SeriesCode)
            {
                if (Convert.ToChar(ModelCode.Code_E) == pModelInfo.ModelCode || Convert.ToChar(ModelCode.Code_F) == pModelInfo.ModelCode)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

    }
}
