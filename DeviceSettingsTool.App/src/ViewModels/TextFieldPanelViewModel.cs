/*
 * Backs a free-text setting field. From looks up the panel's string capability and picks the
 * starting text from the capability default or the printer's saved value, whichever applies and
 * fits within the maximum length. The Text setter then accepts only typed text made of visible
 * ASCII characters. AggregateConfigurations returns the current text under the panel ID.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DeviceSettingsTool.App.Models.Configurations;
using DeviceSettingsTool.App.Models.Configurations.Capability;
using DeviceSettingsTool.App.Models.Configurations.UI;
using DeviceSettingsTool.App.ViewModels;
using DeviceSettingsTool.Command;
using ReactiveUI;

namespace DeviceSettingsTool.App.ViewModels
{
    public class TextFieldPanelViewModel : PanelViewModelBase
    {

        public TextFieldPanelViewModel() : this(displayNameID:"Default display id", defaultText:"" ,minimum:0, maximum:128) { }

        public TextFieldPanelViewModel(string displayNameID, string defaultText, int minimum, int maximum)
        {
            DisplayNameID = displayNameID;
            // The starting text is the printer's or the capability's own, so it is kept as it is;
            // only typed text goes through the filter below.
            _text = defaultText;
            Minimum = minimum;
            Maximum = maximum;
        }

        public string DisplayNameID { get; }

        public int Minimum { get; }

        public int Maximum { get; }

        private string _text;
        public string Text
        {
            get => _text;
            set
            {
                // The pattern allows only characters from '!' to '~', which is printable ASCII
                // without the space. An empty string matches, and a rejected value leaves the old
                // text in place. Length is not checked against Minimum or Maximum here.
                if (Regex.IsMatch(value, "^[!-~]*$"))
                {
                    this.RaiseAndSetIfChanged(ref _text, value);
                }
            }
        }

        public override IEnumerable<KeyValuePair<string, Value>> AggregateConfigurations(bool isAllSettings = false)
        {
            return new List<KeyValuePair<string, Value>>
            {
                new KeyValuePair<string, Value>(DisplayNameID, Text)
            };
        }

        public static TextFieldPanelViewModel From(Panel panel, Capabilities capabilities, List<KeyValuePair<string, Value>> printerSettings)
        {
            var panelName = panel.Name;

            var parameter = capabilities.StringParameters.FirstOrDefault(x => x.Name == panelName);
            if (parameter == null)
            {
                return null;
            }

            var minimum = parameter.Minimum;
            var maximum = parameter.Maximum;

            var defaultText = "";
            // A capability default longer than the maximum is replaced by empty text. Example:
            // with a maximum of 4, the default "ABCDE" starts as "".
            if (parameter.Default.Length <= maximum)
            {
                defaultText = parameter.Default;
            }

            if (printerSettings != null)
            {
                foreach (var setting in printerSettings)
                {
                    // Only the first setting with the panel key is used. If its text is longer
                    // than the maximum, the loop stops and the default is kept.
                    if (setting.Key == panelName)
                    {
                        if (setting.Value?.AsString()?.Length > maximum)
                        {
                            break;
                        }
                        // A saved empty text reads back as no value, and is kept as empty text.
                        defaultText = setting.Value?.AsString() ?? "";
                        break;
                    }
                }
            }

            return new TextFieldPanelViewModel(panelName, defaultText, minimum, maximum);
        }
    }
}
