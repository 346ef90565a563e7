/*
 * Holds one device model's fixed traits, set once by the constructor and read by the setting
 * commands when they build or parse bytes; AirplaneModeCommand, for one, picks its byte templates
 * from Communication.
 */
namespace DeviceSettingsTool.Command
{
    using System.Collections.Generic;

    public class ModelInfo
    {
        public ModelInfo(string driverName, CommunicationType communicationType, int resolution, char seriesCode, char modelCode, List<string> printSpeedOptions)
        {
            this.DriverName = driverName;
            this.Communication = communicationType;
            this.Resolution = resolution;
            this.SeriesCode = seriesCode;
            this.ModelCode = modelCode;
            // The list is kept by reference, so later edits to the caller's list show through
            // PrintSpeedOptions even though the property has no setter.
            this.PrintSpeedOptions = printSpeedOptions;
        }

        public string DriverName { get;}

        public CommunicationType Communication { get; }

        public int Resolution { get; }

        public char SeriesCode { get; }

        public char ModelCode { get; }

        public List<string> PrintSpeedOptions { get; }
    }
}
