/*
 * Reads and sets the beeper setting, choosing between a two-state On/Off table and a three-state
 * Off/Loud/Low table based on the printer's series and model codes. ParseResponse and
 * UpdatingCommand both call IsUse3StepsDictionary before anything else, so the same reply byte can
 * map to different names: 0x01 reads as "On" with the two-state table and as "Loud" with the
 * three-state one. Byte 0x02 is rejected unless the three-state table is chosen. The chosen byte
 * is written into index 9 of the update template.
 */
using DeviceSettingsTool.Command.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class BeeperCommand : ISettingCommand
    {
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>()
        {
            { 01,"On" },
            { 00,"Off" }
        };

        /// <summary>
        /// Used only when IsUse3StepsDictionary returns true; "Off" is 0x00 in both tables.
        /// </summary>
        public static readonly Dictionary<byte, string> dicParameter3Steps = new Dictionary<byte, string>()
        {
            { 0x00,"Off" },
            { 0x01,"Loud" },
            { 0x02,"Low" }
        };

        private static readonly int ParamUpdatePosition = 9;
        private static readonly int ParamFetchPosition = 2;

        /// <summary>
        /// Index 8 (0x1D) is the setting byte in the shared 0x32 layout; index 9 is the value slot.
        /// </summary>
        private static readonly byte[] _updatingCommand = new byte[]
        {
            0x1B, 0x69, 0x58, 0x32, 0x32, 0x03, 0x00, 0x00, 0x1D, 0x00
        };

        private static readonly byte[] _fetchingCommand = new byte[]
        {
            0x1B, 0x69, 0x58, 0x32, 0x31, 0x02, 0x00, 0x00, 0x1D
        };

        public SizeType SizeType { get { return SizeType.Fixed; } }

        public int FetchingSize { get { return 3; } }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            return _fetchingCommand;
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var rawInput = data.ToList();

            var dicTmpParameter = Parameter;
            // The table must be chosen before the check below, because whether a byte is valid
            // depends on the model: for example, 0x02 passes only with the three-state table.
            if (IsUse3StepsDictionary(ref modelInfo))
                dicTmpParameter = dicParameter3Steps;

            // The reply must be exactly 3 bytes, and its third byte must be a key of the chosen
            // table.
            if (rawInput.Count != FetchingSize
                || !dicTmpParameter.ContainsKey(rawInput[ParamFetchPosition]))
            {
                throw new InvalidResponseException(nameof(BeeperCommand));
            }

            return dicTmpParameter[rawInput[ParamFetchPosition]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            // command is a copy of the shared static template, so each call returns its own
            // array.
            var command = _updatingCommand.ToArray();

            var dicTmpParameter = Parameter;
            if (IsUse3StepsDictionary(ref modelInfo))
                dicTmpParameter = dicParameter3Steps;

            // On a three-state model, "On" throws and "Loud" writes 0x01; on other models, "Loud"
            // throws.
            if (dicTmpParameter.ContainsValue(value.ToString()))
            {
                var paramValue = dicTmpParameter.First(x => x.Value == value).Key;
                command[ParamUpdatePosition] = paramValue;
                return command;
            }

            throw new InvalidResponseException(nameof(BeeperCommand));
        }

        /// <summary>
        /// Returns true only when the series code equals the TD2A code and the model code is one of
        /// the 16 codes listed, T to Z and a to i.
        /// </summary>
        private static bool IsUse3StepsDictionary(ref ModelInfo pModelInfo)
        {
            if (Convert.ToChar(SeriesCode.Code_TD2A) == pModelInfo.SeriesCode)
            {
                var arryModelcode = new char[] {
                    Convert.ToChar(ModelCode.Code_T),
                    Convert.ToChar(ModelCode.Code_U),
                    Convert.ToChar(ModelCode.Code_V),
                    Convert.ToChar(ModelCode.Code_W),
                    Convert.ToChar(ModelCode.Code_X),
                    Convert.ToChar(ModelCode.Code_Y),
                    Convert.ToChar(ModelCode.Code_Z),
                    Convert.ToChar(ModelCode.Code_a),
                    Convert.ToChar(ModelCode.Code_b),
                    Convert.ToChar(ModelCode.Code_c),
                    Convert.ToChar(ModelCode.Code_d),
                    Convert.ToChar(ModelCode.Code_e),
                    Convert.ToChar(ModelCode.Code_f),
                    Convert.ToChar(ModelCode.Code_g),
                    Convert.ToChar(ModelCode.Code_h),
                    Convert.ToChar(ModelCode.Code_i)
                };
                char chrModelCode = pModelInfo.ModelCode;
                // Array.Find returns default(char), '\0', when nothing matches, which is why the
                // result is compared with 0.
                var chrTmpModelCode = Array.Find(arryModelcode, pModelCode => pModelCode == chrModelCode);
                if (chrTmpModelCode != 0)
                    return true;
            }
            return false;
        }
    }
}
