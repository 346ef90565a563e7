/*
 * Backs an integer spinner panel. From takes the limits, step and default from the capability
 * data, and the starting value from the first saved setting that matches. The constructor clamps
 * the starting value. Each up or down command adds or subtracts Step from the displayed text and
 * clamps the result. AggregateConfigurations reports the text, or the default when the text is not
 * an integer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using DeviceSettingsTool.App.Models;
using DeviceSettingsTool.App.Models.Configurations.Capability;
using DeviceSettingsTool.App.Models.Configurations.UI;
using DeviceSettingsTool.Command;
using ReactiveUI;

namespace DeviceSettingsTool.App.ViewModels
{
    public class IntegerUpDownPanelViewModel : PanelViewModelBase
    {
        public IntegerUpDownPanelViewModel() : this("Default display id", 0, 0, 0, 0, 0, 0) { }
        public IntegerUpDownPanelViewModel(string displayNameID, int defaultValue, int setValue, int minimumValue,
            int maximumValue, int step, int maxLength)
        {
            DisplayNameID = displayNameID;
            DefaultValue = defaultValue;
            MinimumValue = minimumValue;
            MaximumValue = maximumValue;
            Step = step;
            MaxLength = maxLength;
            SetValue = setValue.ToString();

            // A fixed resource key, not a displayed sentence; every instance shares it.
            InformationMessage = "IntegerUpDownPanelMessage";
            FixValue();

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
        public int DefaultValue { get; }
        public int MinimumValue { get; }
        public int MaximumValue { get; }
        public int Step { get; }
        public int MaxLength { get; }

        private string _setValue;
        public string SetValue
        {
            get { return _setValue; }
            set { this.RaiseAndSetIfChanged(ref _setValue, value); }
        }
        public string InformationMessage { get; }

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
        /// Parsable text is reported exactly as typed, e.g. "007" stays "007". Otherwise the
        /// default is reported as text.
        /// </summary>
        public override IEnumerable<KeyValuePair<string, Value>> AggregateConfigurations(bool isAllSettings = false)
        {
            string valueString = SetValue;
            if (!int.TryParse(SetValue, out int value))
            { valueString = DefaultValue.ToString(); }

            return new List<KeyValuePair<string, Value>> { new KeyValuePair<string, Value>(DisplayNameID, valueString) };
        }

        public static IntegerUpDownPanelViewModel From(Panel panel, Capabilities capabilities, 
            List<KeyValuePair<string, Value>> printerSettings)
        {
            var name = panel.Name;
            var param = capabilities.IntegerParameters.FirstOrDefault(x => x.Name == name);
            if (param == null) { return null; }
            var defaultValue = param.Default;
            var settingValue = defaultValue;
            // The scan stops at the first entry with a matching key and a non-null value. If that
            // value is not an integer, the default is kept and later entries are not checked.
            if (printerSettings != null)
            {
                foreach (var setting in printerSettings)
                {
                    if (setting.Key == name && !setting.Value.IsNull())
                    {
                        if (!int.TryParse(setting.Value?.ToString(), out int v)) { break; }
                        settingValue = v;
                        break;
                    }
                }
            }
            
            var maxVal = param.Maximum;
            var minVal = param.Minimum;
            var stp = param.Step;
            var maxLen = param.MaxLength;
            return new IntegerUpDownPanelViewModel(name, defaultValue, settingValue, minVal, maxVal, stp, maxLen);
        }
        /// <summary>
        /// With min 0, max 10 and step 3, text "9" stepped up gives 12, which is clamped to 10.
        /// Unparsable text restarts from DefaultValue plus the step.
        /// </summary>
        private void UpdateValue(int st)
        {
            if (!int.TryParse(SetValue, out int value)) { value = DefaultValue + st; }
            else { value = value + st; };
            value = Calculation.Clamp(value, MinimumValue, MaximumValue);
            SetValue = value.ToString();
        }
        
        /// <summary>
        /// Applies a zero step to clamp and normalize the text, e.g. "15" with max 10 becomes "10".
        /// </summary>
        public void FixValue()
        {
            UpdateValue(0);
        }
    }
}
