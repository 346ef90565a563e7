/*
 * Builds and parses the airplane-mode setting, whose request bytes, reply length and value
 * position depend on whether the model uses Bluetooth, wireless LAN, or both. FetchingCommand and
 * UpdatingCommand store the model's communication type in the static modelType. FetchingSize and
 * ParseResponse read it back instead of using their own ModelInfo argument, so one of the first
 * two must run before them. A model with both links is read over Bluetooth but updated over both.
 */
using DeviceSettingsTool.Command.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command.SettingCommands
{
    /// <summary>
    /// 無線LAN設定コマンド
    /// </summary>
    public class AirplaneModeCommand : ISettingCommand
    {
        /// <summary>
        /// 設定値の一覧。
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string> { { 0x03, "On" }, { 0x04, "Off" } };

        /// <summary>
        /// This field is shared by every instance and every thread, so the most recent
        /// FetchingCommand or UpdatingCommand call decides what FetchingSize and ParseResponse see.
        /// It starts as the enum's default value.
        /// </summary>
        private static CommunicationType modelType = new CommunicationType();

        /// <summary>
        /// Each position is the last byte of the matching update template: index 8 of the 9-byte
        /// Bluetooth template and index 7 of the 8-byte wireless LAN one.
        /// </summary>
        private static readonly Dictionary<CommunicationType, int> ParamUpdatePosition = new Dictionary<CommunicationType, int>
        {
            { CommunicationType.BTH, 8 },
            { CommunicationType.WLAN, 7 },
        };

        /// <summary>
        /// A Bluetooth reply is one byte, read at index 0; a wireless LAN reply is 3 bytes, read at
        /// index 2.
        /// </summary>
        private static readonly Dictionary<CommunicationType, int> ParamFetchPosition = new Dictionary<CommunicationType, int>
        {
            { CommunicationType.BTH, 0 },
            { CommunicationType.WLAN, 2 },
        };

        private static readonly Dictionary<CommunicationType, byte[]> _updatingCommand = new Dictionary<CommunicationType, byte[]>
        {
            { CommunicationType.BTH, new byte[] { 0x1b, 0x69, 0x58, 0x42, 0x32, 0x01, 0x00, 0x06, 0x00 } },
            { CommunicationType.WLAN, new byte[] { 0x1b, 0x69, 0x58, 0x4B, 0x32, 0x01, 0x00, 0x00 } },
        };

        private static readonly Dictionary<CommunicationType, byte[]> _fetchingCommand = new Dictionary<CommunicationType, byte[]>
        {
            { CommunicationType.BTH, new byte[] { 0x1b, 0x69, 0x58, 0x42, 0x31, 0x01, 0x00, 0x06 } },
            { CommunicationType.WLAN, new byte[] { 0x1b, 0x69, 0x58, 0x4B, 0x31, 0x00, 0x00 } },
        };

        public SizeType SizeType
        {
            get { return SizeType.Fixed; }
        }

        public int FetchingSize
        {
            get
            {
                // Every type other than WLAN, including BTHWLAN, expects the one-byte Bluetooth
                // reply, which matches the request FetchingCommand picks.
                if (modelType == CommunicationType.WLAN)
                {
                    return 3;
                }
                return 1;
            }
        }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            modelType = modelInfo.Communication;
            // NONE has no template and is rejected. BTHWLAN has no entry of its own, so it is sent
            // the Bluetooth request.
            if (modelType == CommunicationType.NONE)
            {
                throw new InvalidResponseException(this.GetType().Name);
            }

            return (modelType != CommunicationType.BTHWLAN) ?
                _fetchingCommand[modelType] :
                _fetchingCommand[CommunicationType.BTH];
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var parsedData = data.ToList();

            if (parsedData.Count != FetchingSize)
            {
                throw new InvalidResponseException(this.GetType().Name);
            }

            var index = (modelType != CommunicationType.BTHWLAN) ?
                ParamFetchPosition[modelType] :
                ParamFetchPosition[CommunicationType.BTH];

            // A byte outside the table reads as "Off" instead of raising an error.
            return (Parameter.ContainsKey(parsedData[index])) ?
                Parameter[parsedData[index]] :
                "Off";
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            modelType = modelInfo.Communication;
            if (modelType == CommunicationType.NONE)
            {
                throw new InvalidResponseException(this.GetType().Name);
            }

            // Unmatched text selects the "Off" key, 0x04, instead of throwing.
            byte keyToSet = (Parameter.ContainsValue(value.ToString())) ?
                Parameter.First(x => x.Value == value).Key :
                Parameter.First(x => x.Value == "Off").Key;

            byte[] command = new byte[] { };

            if (modelType != CommunicationType.BTHWLAN)
            {
                command = _updatingCommand[modelType].ToArray();

                command[ParamUpdatePosition[modelType]] = keyToSet;
            }
            else
            {
                // For a model with both links, each template gets the same key, and the results
                // are joined in the dictionary's enumeration order. The 9-byte and 8-byte
                // templates give one 17-byte sequence.
                foreach (var item in _updatingCommand.Keys)
                {
                    var U_Command = _updatingCommand[item].ToArray();
                    U_Command[ParamUpdatePosition[item]] = keyToSet;
                    command = command.Concat(U_Command).ToArray();
                }
            }

            return command;
        }
    }
}
