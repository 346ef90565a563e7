/*
 * Reads and sets an on/off mode whose bytes depend on how the model communicates. FetchingCommand
 * and UpdatingCommand store the model's CommunicationType in the static modelType, and
 * FetchingSize and ParseResponse read it back instead of using their modelInfo argument, so
 * FetchingCommand must run for the same model before the reply is sized and parsed. Because that
 * state is static, every instance shares it. A model with both links is fetched with the BTH form
 * but updated with both forms joined.
 */
namespace DeviceSettingsTool.Command.SettingCommands
{
    using System.Collections.Generic;
    using System.Linq;

    public class AirplaneModeCommand : ISettingCommand
    {
        /// <summary>
        /// Unknown reply bytes and unknown update text both fall back to the "Off" entry, 0x04,
        /// rather than throwing.
        /// </summary>
        public static readonly Dictionary<byte, string> Parameter = new Dictionary<byte, string>
                                                                {
                                                                    { 0x03, "On" },
                                                                    { 0x04, "Off" },
                                                                };
        /// <summary>
        /// Each index is the last byte of that link's update template: 8 in the 9-byte BTH one, 7
        /// in the 8-byte WLAN one.
        /// </summary>
        private static readonly Dictionary<CommunicationType, int> ParamUpdatePosition = new Dictionary<CommunicationType, int>
        {
            { CommunicationType.BTH, 8 },
            { CommunicationType.WLAN, 7 },
        };

        /// <summary>
        /// BTH replies are 1 byte read at index 0; WLAN replies are 3 bytes read at index 2,
        /// matching FetchingSize.
        /// </summary>
        private static readonly Dictionary<CommunicationType, int> ParamFetchPosition = new Dictionary<CommunicationType, int>
        {
            { CommunicationType.BTH, 0 },
            { CommunicationType.WLAN, 2 },
        };

        private static readonly Dictionary<CommunicationType, byte[]> _updatingCommand = new Dictionary<CommunicationType, byte[]>
        {
            { CommunicationType.BTH, new byte[] { 0x1b, 0x69, 0x58, 0x42, 0x32, 0x01, 0x00, 0x06, 0x00 } },
            { CommunicationType.WLAN, new byte[] { 0x1b, 0x69, 0x58, 0x4b, 0x32, 0x01, 0x00, 0x00 } },
        };

        private static readonly Dictionary<CommunicationType, byte[]> _fetchingCommand = new Dictionary<CommunicationType, byte[]>
        {
            { CommunicationType.BTH, new byte[] { 0x1b, 0x69, 0x58, 0x42, 0x31, 0x01, 0x00, 0x06 } },
            { CommunicationType.WLAN, new byte[] { 0x1b, 0x69, 0x58, 0x4b, 0x31, 0x00, 0x00 } },
        };

        /// <summary>
        /// Written by FetchingCommand and UpdatingCommand and read by FetchingSize and
        /// ParseResponse, so a call for another model in between changes how a pending reply is
        /// sized and read.
        /// </summary>
        private static CommunicationType modelType;

        public SizeType SizeType => SizeType.Fixed;

        public int FetchingSize
        {
            get
            {
                // BTHWLAN gets 1 here because it is fetched with the BTH command.
                return modelType == CommunicationType.WLAN ? 3 : 1;
            }
        }

        public byte[] FetchingCommand(ModelInfo modelInfo)
        {
            modelType = modelInfo.Communication;
            // NONE is rejected; a type with no entry in the dictionaries makes the indexer throw
            // KeyNotFoundException instead.
            if (modelType == CommunicationType.NONE)
            {
                throw new Exceptions.InvalidResponseException(nameof(AirplaneModeCommand));
            }

            return modelType == CommunicationType.BTHWLAN ?
                _fetchingCommand[CommunicationType.BTH] :
                _fetchingCommand[modelType];
        }

        public string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo)
        {
            var value = data.ToList();

            if (value.Count != FetchingSize)
            {
                throw new Exceptions.InvalidResponseException(nameof(AirplaneModeCommand));
            }

            // The position follows the stored modelType: a 3-byte WLAN reply ending in 0x03 gives
            // "On".
            int position = modelType == CommunicationType.BTHWLAN ?
                ParamFetchPosition[CommunicationType.BTH] :
                ParamFetchPosition[modelType];

            // Any other byte, 0x00 included, reads as "Off".
            if (!Parameter.ContainsKey(value[position]))
            {
                return "Off";
            }

            return Parameter[value[position]];
        }

        public byte[] UpdatingCommand(Value value, ModelInfo modelInfo)
        {
            modelType = modelInfo.Communication;

            if (modelType == CommunicationType.NONE)
            {
                throw new Exceptions.InvalidResponseException(nameof(AirplaneModeCommand));
            }

            // Text not in the table becomes key 0x04, so an update always produces a command.
            byte key = Parameter.ContainsValue(value.ToString()) ?
                Parameter.First(x => x.Value == value).Key :
                Parameter.First(x => x.Value == "Off").Key;

            // Starts empty so that Concat can build up the joined sequence; each Concat makes a
            // new array.
            byte[] updateStrings = new byte[] { };

            // For example, "On" on a WLAN model gives the 8-byte WLAN template with byte 7 set to
            // 0x03.
            if (modelType != CommunicationType.BTHWLAN)
            {
                updateStrings = _updatingCommand[modelType].ToArray();
                updateStrings[ParamUpdatePosition[modelType]] = key;
            }
            else
            {
                // Each link's template is copied, patched at its own index and appended, giving
                // one 17-byte sequence (9 + 8) that holds both commands.
                foreach (var item in _updatingCommand.Keys)
                {
                    byte[] command = _updatingCommand[item].ToArray();
                    command[ParamUpdatePosition[item]] = key;

                    updateStrings = updateStrings.Concat(command).ToArray();
                }
            }

            return updateStrings;
        }
    }
}
