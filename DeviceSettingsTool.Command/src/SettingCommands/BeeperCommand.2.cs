/*
 * Reads and writes the beeper setting, choosing between a two-state table (On, Off) and a
 * three-state table (Off, Loud, Low) from the model information. ParseResponse and UpdatingCommand
 * both call IsUse3StepsDictionary first, so a given model decodes and encodes with the same table.
 * The reply must be three bytes with a known key at index 2. Updates write the key at index 9 of a
 * copy of a ten-byte template.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class BeeperCommand : ISettingCommand
    {
        public static readonly Dictionary<byte, String> Parameter = new Dictionary<byte, String>
        {
            { 1, "On" },
            { 0, "Off" },
        };

        /// <summary>
        /// In this table key 1 is "Loud", whereas in Parameter key 1 is "On". Reading a byte with
        /// the wrong table would label it differently.
        /// </summary>
        public static readonly Dictionary<byte, String> dicParameter3Steps = new Dictionary<byte, String>
        {
            { 0, "Off" },
            { 1, "Loud" },
            { 2, "Low" },
        };

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize => 3;

        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;
        private static readonly byte[] _fetchingCommand = { 0x1B, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x1D };
        private static readonly byte[] _updatingCommand = { 0x1B, 0x69, 0x58, 0x32, 0x32, 0x03, 0x00, 0x00, 0x1D, 0x00 };

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var response = data.ToList();
            // Byte 2 decodes to "Low" with the three-step table. With the two-step table the same
            // byte is unknown and throws.
            Dictionary<byte, String> dicRefer = IsUse3StepsDictionary(ref modelInfo) ? dicParameter3Steps : Parameter;
            if (response.Count != FetchingSize || !dicRefer.ContainsKey(response[ParamFetchPosition]))
            {
                throw new InvalidResponseException("BeeperCommand");
            }

            return dicRefer[response[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            var result = _updatingCommand.ToArray();
            Dictionary<byte, String> dicRefer = IsUse3StepsDictionary(ref modelInfo) ? dicParameter3Steps : Parameter;
            // Validation uses this model's table, so "Loud" throws for a two-step model and "On"
            // throws for a three-step one.
            if (dicRefer.ContainsValue(value.ToString()))
            {
                var key = dicRefer.First(x => x.Value == value).Key;
                result[ParamUpdatePosition] = key;
                return result;
            }
            throw new InvalidResponseException("BeeperCommand");
        }

        /// <summary>
        /// 3ステップ版機種かチェック
        /// </summary>
        /// <param name="pModelInfo">モデル情報</param>
        /// <returns>判定結果</returns>
        private static Boolean IsUse3StepsDictionary(ref ModelInfo pModelInfo)
        {
            // Only series Code_TD2A can qualify, and then the model code must be one of the
            // sixteen listed. Array.Find returns '\0' when nothing matches, which is read as not
            // found.
            if (Convert.ToChar(SeriesCode.Code_TD2A) == pModelInfo.SeriesCode)
            {
                Char chrModelCode = pModelInfo.ModelCode; //モデルコード
                Char[] chrModelCodes = { Convert.ToChar(ModelCode.Code_T), Convert.ToChar(ModelCode.Code_U), Convert.ToChar(ModelCode.Code_V), Convert.ToChar(ModelCode.Code_W), Convert.ToChar(ModelCode.Code_X), Convert.ToChar(ModelCode.Code_Y), Convert.ToChar(ModelCode.Code_Z), Convert.ToChar(ModelCode.Code_a), Convert.ToChar(ModelCode.Code_b), Convert.ToChar(ModelCode.Code_c), Convert.ToChar(ModelCode.Code_d), Convert.ToChar(ModelCode.Code_e), Convert.ToChar(ModelCode.Code_f), Convert.ToChar(ModelCode.Code_g), Convert.ToChar(ModelCode.Code_h), Convert.ToChar(ModelCode.Code_i), };
                if (Array.Find(chrModelCodes, (pModelCode) => pModelCode == chrModelCode) != '\0') return true;
            }
            return false;
        }
    }
}
