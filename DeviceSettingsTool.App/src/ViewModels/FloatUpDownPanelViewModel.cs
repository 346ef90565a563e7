/*
 * Backs a numeric spinner panel for a length setting. The length is held in millimetres in the
 * capability data and shown in millimetres or inches depending on whether the current region is
 * metric. From reads the saved value, given in dots or in tenths of a millimetre for
 * TearAdjustWidth, and converts it to millimetres. The constructor converts to the display unit,
 * picks the step and format, and clamps the starting value. The up and down commands step and
 * clamp the displayed text. AggregateConfigurations converts the text back to an integer for
 * storage.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive;
using DeviceSettingsTool.App.Models;
using DeviceSettingsTool.App.Models.Configurations.Capability;
using DeviceSettingsTool.App.Models.Configurations.UI;
using DeviceSettingsTool.Command;
using ReactiveUI;

namespace DeviceSettingsTool.App.ViewModels
{
    public class FloatUpDownPanelViewModel : PanelViewModelBase
    {
        public FloatUpDownPanelViewModel() : this("Display id", "", 0.0f, 0.0f, 0.0f, 0.0f, 0, 0, 0.0f, 0.0f, 0, "", 0) { }
        public FloatUpDownPanelViewModel(string displayNameID, string subNameID, float defaultValue, float setValue, float minimumValue,
            float maximumValue, int minimumDotValue, int maximumDotValue, float stepMm, float stepInch, int maxLength, string unitID, int resolution)
        {
            DisplayNameID = displayNameID;
            SubNameID = subNameID;
            MaxLength = maxLength;
            Resolution = resolution;
            MinimumDotValue = minimumDotValue;
            MaximumDotValue = maximumDotValue;
            // The region is read again in AggregateConfigurations, so both places must agree for
            // the value to convert back correctly.
            bool isMetric = RegionInfo.CurrentRegion.IsMetric;
            Step = isMetric ? stepMm : stepInch;
            if (isMetric)
            {
                DefaultValue = defaultValue;
                // Metric values show one decimal, e.g. 2.5. Inch values show two, e.g. 0.10,
                // because inches need finer text resolution.
                Decimal = "F1";
                SetValue = setValue.ToString(Decimal);
                MinimumValue = minimumValue;
                MaximumValue = maximumValue;
            }
            else
            {
                DefaultValue = Calculation.ConvertMmIntoInch(defaultValue);
                Decimal = "F2";
                SetValue = Calculation.ConvertMmIntoInch(setValue).ToString(Decimal);
                MinimumValue = Calculation.ConvertMmIntoInch(minimumValue);
                MaximumValue = Calculation.ConvertMmIntoInch(maximumValue);
            }

            // Clamps the starting value into the display range and reformats it with the chosen
            // decimals.
            FixValue();

            // Only one of Unit and SubNameUnit is set; the other stays null, depending on whether
            // the parameter has a sub name.
            if(SubNameID == null)
            {
                Unit = isMetric ? "mm" : "inch";
            }
            else
            {
                SubNameUnit = isMetric ? "mm" : "inch";
            }
            
            UpCommand = ReactiveCommand.Create(() =>
            {
                UpdateValue(Step);
            });
            DownCommand = ReactiveCommand.Create(() =>
            {
                UpdateValue(-Step);
            });
        }
        public string DisplayNameID { get; }
        public string SubNameID { get; }

        public string Name { get; }
        public float DefaultValue { get; }
        public float MinimumValue { get; }
        public float MaximumValue { get; }
        public int MinimumDotValue { get; }
        public int MaximumDotValue { get; }

        public float Step { get; }
        public int MaxLength { get; }

        public string Unit{ get; }
        public string SubNameUnit { get; }

        public string Decimal { get; }

        public int Resolution { get; }

        private string _setValue;
        public string SetValue
        {
            get { return _setValue; }
            set { this.RaiseAndSetIfChanged(ref _setValue, value); }
        }
        private ReactiveCommand<Unit, Unit> _upCommand;
        public ReactiveCommand<Unit, Unit> UpCommand
        {
            get { return _upCommand; }
            set { this.RaiseAndSetIfChanged(ref _upCommand, value); }
        }
        private ReactiveCommand<Unit, Unit> _downCommand;
        public ReactiveCommand<Unit, Unit> DownCommand
        {
            get { return _downCommand; }
            set { this.RaiseAndSetIfChanged(ref _downCommand, value); }
        }

        /// <summary>
        /// Unparsable text falls back to DefaultValue, which is already in display units.
        /// </summary>
        public override IEnumerable<KeyValuePair<string, Value>> AggregateConfigurations(bool isAllSettings = false)
        {
            bool isMetric = RegionInfo.CurrentRegion.IsMetric;

            if (!float.TryParse(SetValue, out float value)) { value = DefaultValue; }

            int dotValue;
            // TearAdjustWidth is stored in tenths of a millimetre: metric 2.5 becomes 25. An inch
            // value is first converted back to millimetres.
            if (DisplayNameID == "TearAdjustWidth")
            {
                if (isMetric)
                {
                    dotValue = (int)(float)(value * 10.0);
                }
                else
                {
                    dotValue = (int)(float)(Calculation.ConvertInchIntoMm(value) * 10.0);
                }
            }
            else
            {
                // Other values are scaled by 1000 before dot conversion, e.g. 2.5 becomes 2500,
                // using the millimetre or inch conversion to match the display unit.
                var intValue = (long)(value * 1000);
                dotValue = isMetric ? Calculation.ConvertMmIntoDot(intValue, Resolution) :
                    Calculation.ConvertInchIntoDot(intValue, Resolution);

                // The dot range is enforced only when both limits are non-zero, so a zero limit in
                // the capability data disables clamping.
                if (MaximumDotValue != 0 && MinimumDotValue != 0)
                {
                    if (dotValue > MaximumDotValue) { dotValue = MaximumDotValue; }
                    if (dotValue < MinimumDotValue) { dotValue = MinimumDotValue; }
                }
            }
            
            return new List<KeyValuePair<string, Value>> { new KeyValuePair<string, Value>(DisplayNameID, dotValue) };
        }

        public static FloatUpDownPanelViewModel From(Panel panel, Capabilities capabilities, int resolution, List<KeyValuePair<string, Value>> printerSettings)
        {
            var name = panel.Name;
            var param = capabilities.FloatParameter.FirstOrDefault(x => x.Name == name);
            if (param == null) { return null; }
            var subName = param.SubName;
            var defaultValue = param.Default;
            var settingValue = defaultValue;
            if (printerSettings != null)
            {
                foreach (var setting in printerSettings)
                {
                    // TearAdjustWidth is saved in tenths of a millimetre, e.g. 25 becomes 2.5. A
                    // null entry is skipped so that a later entry can still supply it.
                    if (setting.Key == name && name == "TearAdjustWidth")
                    {
                        if (setting.Value.IsNull()) { continue; }
                        if (!int.TryParse(setting.Value?.ToString(), out int v)) { break; }
                        settingValue = (float)(v / 10.0);
                        break;
                    }
                    // Other saved values are in dots and are converted to millimetres using the
                    // resolution. The first usable match ends the scan. Unparsable text also ends
                    // it and keeps the default.
                    if (setting.Key == name && !setting.Value.IsNull())
                    {
                        if (!int.TryParse(setting.Value?.ToString(), out int v)) { break; }
                        settingValue = Calculation.ConvertDotIntoMm(v, resolution);
                        break;
                    }
                }
            }
            
            
            
            var maxVal = param.Maximum;
            var minVal = param.Minimum;
            var maxDot = param.MaximumDot;
            var minDot = param.MinimumDot;
            var stepMm = param.StepMm;
            var stepInch = param.StepInch;
            var maxLen = param.MaxLength;
            var unit = param.Unit;
            return new FloatUpDownPanelViewModel(name, subName, defaultValue, settingValue, minVal, maxVal, minDot, maxDot, stepMm, stepInch, maxLen, unit, resolution);
        }
        /// <summary>
        /// Unparsable text restarts from DefaultValue. For example, with text "abc", default 5 and
        /// step 0.5, the result is 5.5, clamped to the display range and reformatted.
        /// </summary>
        private void UpdateValue(float st)
        {
            if (!float.TryParse(SetValue, out float value)) { value = DefaultValue + st; }
            else { value = value + st; };
            value = Calculation.Clamp(value, MinimumValue, MaximumValue);
            SetValue = value.ToString(Decimal);
        }

        /// <summary>
        /// A step of zero only clamps and reformats, e.g. metric "3" becomes "3.0".
        /// </summary>
        public void FixValue()
        {
            UpdateValue(0);
        }
    }
}
