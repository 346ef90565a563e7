/*
 * Describes one printer model and is handed to every setting command along with the value the
 * command builds or parses. The constructor stores six values once, and the getters only read
 * them. IsTD4Refresh and IsRJ3Refresh work out a yes/no answer from ModelCode alone. Commands
 * branch on these members to choose different bytes: AirplaneModeCommand reads Communication, and
 * AlignPaperLeadingEdgeCommand reads IsTD4Refresh.
 */
namespace DeviceSettingsTool.Command
{
    /// <summary>
    /// 製品向けの情報。
    /// 一部の製品はパラメータが異なる。
    /// </summary>
    public class ModelInfo
    {
        /// <summary>
        /// ドライバ名。
        /// </summary>
        public string DriverName { get; }

        /// <summary>
        /// 通信タイプ。
        /// </summary>
        public CommunicationType Communication { get; }

        /// <summary>
        /// 解像度。
        /// </summary>
        public int Resolution { get; }

        /// <summary>
        /// シリーズコード。
        /// </summary>
        public char SeriesCode { get; }

        /// <summary>
        /// 機種コード。
        /// </summary>
        public char ModelCode { get; }

        /// <summary>
        /// 印刷速度オプション。
        /// </summary>
        public System.Collections.Generic.List<string> PrintSpeedOptions { get; }

        /// <summary>
        /// TD-4シリーズ（リフレッシュ後）。
        /// </summary>
        public bool IsTD4Refresh
        {
            get
            {
                // The match is case-sensitive against eight lowercase model codes, so an uppercase
                // 'J' gives false, and SeriesCode is never consulted.
                return (ModelCode == 'j' || ModelCode == 'k' || ModelCode == 'm' || ModelCode == 'n' ||
                        ModelCode == 'o' || ModelCode == 'p' || ModelCode == 'q' || ModelCode == 'r');
            }
        }

        /// <summary>
        /// RJ-3シリーズ（リフレッシュ後）。
        /// </summary>
        public bool IsRJ3Refresh
        {
            get
            {
                // Only the uppercase codes 'H' and 'G' count; 'h' or 'g' give false.
                return (ModelCode == 'H' || ModelCode == 'G');
            }
        }

        /// <summary>
        /// オブジェクトを初期化する。
        /// </summary>
        /// <param name="driverName">ドライバ名。</param>
        /// <param name="communicationType">通信タイプ。</param>
        /// <param name="resolution">解像度。</param>
        /// <param name="seriesCode">シリーズコード。</param>
        /// <param name="modelCode">機種コード。</param>
        /// <param name="printSpeedOptions">印刷速度オプション。</param>
        public ModelInfo(string driverName, CommunicationType communicationType, int resolution, char seriesCode, char modelCode, System.Collections.Generic.List<string> printSpeedOptions)
        {
            DriverName = driverName;
            Communication = communicationType;
            Resolution = resolution;
            SeriesCode = seriesCode;
            ModelCode = modelCode;
            // The list keeps the same reference the caller passed, so later changes the caller
            // makes to it show through this property.
            PrintSpeedOptions = printSpeedOptions;
        }
    }
}
