/*
 * Backs a settings panel that pairs three option lists with an editable date and time. The From
 * factory looks up the capability parameter that has the panel's name, builds the options for each
 * list, and picks each starting selection from the printer settings or from the parameter default.
 * The first two selections must be "On" or something else, and together they decide which controls
 * are enabled and which keys AggregateConfigurations emits. The hour, minute and second are kept
 * as strings that are checked as they are set. The Up and Down commands step whichever part
 * FocusItem points at, and the result is written out as a yyyyMMddHHmmss value.
 */
using DeviceSettingsTool.App.Models;
using DeviceSettingsTool.App.Models.Configurations.Capability;
using DeviceSettingsTool.App.Models.Configurations.UI;
using DeviceSettingsTool.Command;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
namespace DeviceSettingsTool.App.ViewModels
{
    public class ComboBoxWithDateTimePanelViewModel : PanelViewModelBase
    {
        private ComboBoxItemViewModel _selectedOption1;
        private ComboBoxItemViewModel _selectedOption2;
        private ComboBoxItemViewModel _selectedOption3;
        private bool _isEnabled2 = false;
        private bool _isEnabled3 = false;
        private bool _isEnabled4 = false;
        private ReactiveCommand<Unit, Unit> _currentCommand;
        private string _currentHour;
        private string _currentMinute;
        private string _currentSecond;
        private string _currentAMPM;
        private DateTime _currentDate;
        private string _nowDate;
        private string _text;
        /// <summary>
        /// Chains to the main constructor with the same display id for all four names, null option
        /// lists and null defaults, and no culture-based override of the third selection.
        /// </summary>
        public ComboBoxWithDateTimePanelViewModel()
          : this("Default display id", "Default display id", "Default display id", "Default display id", null, null, null, null, null, null, false)
        { }

       /// <summary>
       /// A field initializer runs before the constructor body, so this holds the culture in effect
       /// at construction, and ChangeDefaultOption reads it; SetCurrentDateTime reads
       /// CultureInfo.CurrentCulture again on each call instead.
       /// </summary>
       private CultureInfo currentCulture = CultureInfo.CurrentCulture;

        /// <summary>
        /// Если передаётся isChangedDefault, то нужно установить его только для одного ComboBox3 (TimeZone).
        /// </summary>
        public ComboBoxWithDateTimePanelViewModel(string displayNameID1,
            string displayNameID2,
            string displayNameID3,
            string displayNameID4,
            IEnumerable<ComboBoxItemViewModel> options1,
            IEnumerable<ComboBoxItemViewModel> options2,
            IEnumerable<ComboBoxItemViewModel> options3,
            ComboBoxItemViewModel defaultComboBoxOption1,
            ComboBoxItemViewModel defaultComboBoxOption2,
            ComboBoxItemViewModel defaultComboBoxOption3,
            bool isChangedDefault)
        {
            DisplayNameID1 = displayNameID1;
            DisplayNameID2 = displayNameID2;
            DisplayNameID3 = displayNameID3;
            DisplayNameID4 = displayNameID4;
            Options1 = new ReactiveList<ComboBoxItemViewModel>(options1);
            Options2 = new ReactiveList<ComboBoxItemViewModel>(options2);
            Options3 = new ReactiveList<ComboBoxItemViewModel>(options3);
            // Each of these setters calls checkEnable, which returns early while either of the
            // first two selections is null, so the enable flags are only computed once both are
            // set.
            SelectedOption2 = defaultComboBoxOption2;
            SelectedOption1 = defaultComboBoxOption1;
            SelectedOption3 = defaultComboBoxOption3;
            // From passes true here only when the printer settings held no value for the third
            // list's key, so a stored time zone is never replaced by the culture choice.
            if (isChangedDefault)
            {
                ChangeDefaultOption();
            }
            checkEnable();
            SetCurrentDateTime();
            FocusItem = TimeFocus.Hour;

            // CurrentCommand reloads the clock from the system time, while Up and Down step the
            // focused part by +1 or -1 through UpdateValue.
            this.CurrentCommand = ReactiveCommand.Create(() => { this.SetCurrentDateTime(); });

            UpCommand = ReactiveCommand.Create(() => { UpdateValue(1); });

            DownCommand = ReactiveCommand.Create(() => { UpdateValue(-1); });
        }

        public string DisplayNameID1 { get; }

        public string DisplayNameID2 { get; }

        public string DisplayNameID3 { get; }

        public string DisplayNameID4 { get; }

        public IReadOnlyList<ComboBoxItemViewModel> Options1 { get; }

        public ComboBoxItemViewModel SelectedOption1
        {
            get => _selectedOption1;
            set
            {
                this.RaiseAndSetIfChanged(ref _selectedOption1, value);
                checkEnable();
            }
        }

        public IReadOnlyList<ComboBoxItemViewModel> Options2 { get; }

        public ComboBoxItemViewModel SelectedOption2
        {
            get => _selectedOption2;
            set
            {
                this.RaiseAndSetIfChanged(ref _selectedOption2, value);
                checkEnable();
            }
        }

        /// <summary>
        /// Sets the enable flags in the same pattern that AggregateConfigurations uses when
        /// isAllSettings is false: first "On" and second "On" enables 2 and 3; first "On" and
        /// second anything else enables 2 and 4; a first value other than "On" clears all three.
        /// Nothing changes while either selection is null.
        /// </summary>
        private void checkEnable()
        {
            if (SelectedOption1 == null || SelectedOption2 == null)
            {
                return;
            }
            if (SelectedOption1.Name == "On")
            {
                IsEnabled2 = true;
                if (SelectedOption2.Name == "On")
                {
                    IsEnabled3 = true;
                    IsEnabled4 = false;
                }
                else
                {
                    IsEnabled3 = false;
                    IsEnabled4 = true;
                }
            }
            else
            {
                IsEnabled2 = false;
                IsEnabled3 = false;
                IsEnabled4 = false;
            }
        }

        public IReadOnlyList<ComboBoxItemViewModel> Options3 { get; }

        public ComboBoxItemViewModel SelectedOption3
        {
            get => _selectedOption3;
            set => this.RaiseAndSetIfChanged(ref _selectedOption3, value);
        }

        public bool IsEnabled2
        {
            get => _isEnabled2;
            set => this.RaiseAndSetIfChanged(ref _isEnabled2, value);
        }
        public bool IsEnabled3
        {
            get => _isEnabled3;
            set => this.RaiseAndSetIfChanged(ref _isEnabled3, value);
        }
        public bool IsEnabled4
        {
            get => _isEnabled4;
            set => this.RaiseAndSetIfChanged(ref _isEnabled4, value);
        }


        /// <summary>
        /// Precondition: capabilities must hold a parameter whose Name equals the panel name, or
        /// FirstOrDefault returns null and the option lookups below throw NullReferenceException.
        /// </summary>
        public static ComboBoxWithDateTimePanelViewModel From(Panel panel, Capabilities capabilities, List<KeyValuePair<string, Value>> printerSettings)
        {
            string name = panel.Name;
            ComboBoxWithDateTimeParameter parameter = capabilities.ComboBoxWithDateTimeParameters.FirstOrDefault(x => x.Name == name);

            // The first argument of each item joins the combo name and the option with an
            // underscore, so a combo named "A" with option "On" gets "A_On".
            List<ComboBoxItemViewModel> combo1Items = parameter.Combo1Options.Select(op => new ComboBoxItemViewModel(parameter.Combo1Name + "_" + op, op)).ToList();
            (ComboBoxItemViewModel, bool) combo1Default = GetDefaultOption(printerSettings, parameter.Combo1Name, combo1Items, parameter.Combo1Default);
            ComboBoxItemViewModel defaultCombo1Item = combo1Default.Item1;

            List<ComboBoxItemViewModel> combo2Items = parameter.Combo2Options.Select(op => new ComboBoxItemViewModel(parameter.Combo2Name + "_" + op, op)).ToList();
            (ComboBoxItemViewModel, bool) combo2Default = GetDefaultOption(printerSettings, parameter.Combo2Name, combo2Items, parameter.Combo2Default);
            ComboBoxItemViewModel defaultCombo2Item = combo2Default.Item1;

            List<ComboBoxItemViewModel> combo3Items = parameter.Combo3Options.Select(op => new ComboBoxItemViewModel(parameter.Combo3Name + "_" + op, op)).ToList();
            (ComboBoxItemViewModel, bool) combo3Default = GetDefaultOption(printerSettings, parameter.Combo3Name, combo3Items, parameter.Combo3Default);
            ComboBoxItemViewModel defaultCombo3Item = combo3Default.Item1;
            // Only the third list's flag is kept. The flags for the first two lists are ignored,
            // because the culture-based default applies only to the third list.
            bool defaultCombo3IsChanged = combo3Default.Item2;

            return new ComboBoxWithDateTimePanelViewModel(
                parameter.Combo1Name,
                parameter.Combo2Name,
                parameter.Combo3Name,
                parameter.DateTimeName,
                combo1Items,
                combo2Items,
                combo3Items,
                defaultCombo1Item,
                defaultCombo2Item,
                defaultCombo3Item,
                defaultCombo3IsChanged);
        }

        /// <summary>
        /// The first setting whose key matches and whose value is not null decides the choice, and
        /// the loop stops there. defaultChanged is true only when no such setting exists, including
        /// when printerSettings is null. If the stored value matches no option, the parameter
        /// default is used but defaultChanged stays false. If neither value matches, the result is
        /// null.
        /// </summary>
        public static (ComboBoxItemViewModel defaultOption, bool defaultChanged) GetDefaultOption(List<KeyValuePair<string, Value>> printerSettings, string name, List<ComboBoxItemViewModel> options, string defaultPrameter)
        {
            ComboBoxItemViewModel defaultOption = null;
            bool defaultChanged = true;
            if (printerSettings != null)
            {
                foreach (KeyValuePair<string, Value> setting in printerSettings)
                {
                    if (setting.Key == name && !setting.Value.IsNull())
                    {
                        defaultOption = options.Find(opt => opt.Name == setting.Value);
                        defaultChanged = false;
                        break;
                    }
                }
            }
            if (defaultOption == null)
            {
                defaultOption = options.Find(opt => opt.Name == defaultPrameter);
            }
            return (defaultOption, defaultChanged);
        }

        private void ChangeDefaultOption()
        {
            // This applies only to the time-zone combo. The choice follows the UI culture, and if
            // no option has the listed id, SelectedOption3 keeps its default.
            if (DisplayNameID3 == "ClockFunction_TimeZone")
            {
                // The culture name is compared exactly, so "ja" or "en-GB" falls through to the
                // last branch.
                if (currentCulture.Name == "ja-JP")
                {
                    SelectedOption3 = Options3.FirstOrDefault(x => x.DisplayNameID == "ClockFunction_TimeZone_42") ?? SelectedOption3;
                }
                else if (currentCulture.Name == "en-US")
                {
                    SelectedOption3 = Options3.FirstOrDefault(x => x.DisplayNameID == "ClockFunction_TimeZone_14") ?? SelectedOption3;
                }
                else
                {
                    SelectedOption3 = Options3.FirstOrDefault(x => x.DisplayNameID == "ClockFunction_TimeZone_24") ?? SelectedOption3;
                }
            }
        }

        private void SetCurrentDateTime()
        {
            // The time is read once so that the date and all the time parts come from the same
            // instant.
            DateTime currentDateTime = DateTime.Now;
            // The CurrentDate setter already writes the date part into Text, and the next two
            // lines store that same string again in NowDate and Text.
            CurrentDate = currentDateTime;
            NowDate = currentDateTime.Date.ToString();
            Text = NowDate;
            DateTimeFormatInfo dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;

            AMDesignator = dateTimeFormat.AMDesignator;
            PMDesignator = dateTimeFormat.PMDesignator;
            TimeSeparator = dateTimeFormat.TimeSeparator;

            // Any separator other than ":" or "." is shown as ".".
            if (TimeSeparator != ":" && TimeSeparator != ".")
            {
                TimeSeparator = ".";
            }

            // A "tt" in the long time pattern is taken as the sign of a 12-hour clock. For
            // example, "h:mm:ss tt" gives the 12-hour fields and "HH:mm:ss" gives the 24-hour
            // fields.
            if (dateTimeFormat.LongTimePattern.Contains("tt"))
            {
                //　12時間表示
                this.CurrentHour = currentDateTime.ToString("hh");
                this.CurrentMinute = currentDateTime.ToString("mm");
                this.CurrentSecond = currentDateTime.ToString("ss");
                this.CurrentAMPM = currentDateTime.ToString("tt");
                DisplayTime = TimeFormat.Is12Hour;
            }
            else
            {
                //　24時間表示
                DisplayTime = TimeFormat.Is24Hour;
                this.CurrentHour = currentDateTime.ToString("HH");
                this.CurrentMinute = currentDateTime.ToString("mm");
                this.CurrentSecond = currentDateTime.ToString("ss");
            }
        }

        /// <summary>
        /// This is a plain auto-property that raises no change notification. It decides the hour
        /// range in CurrentHour and in UpdateValue.
        /// </summary>
        public TimeFormat DisplayTime { get; set; }

        public ReactiveCommand<Unit, Unit> CurrentCommand
        {
            get { return _currentCommand; }
            set { this.RaiseAndSetIfChanged(ref _currentCommand, value); }
        }
        public override IEnumerable<KeyValuePair<string, Value>> AggregateConfigurations(bool isAllSettings)
        {
            // Blank fields are filled first, so the hour, minute and second are non-empty before
            // they are parsed and padded.
            ValidateTime();
            var time = CurrentHour;
            // Converts a 12-hour reading to 24 hours. For example, "3" with PM gives "15", "12"
            // with PM stays "12", and "12" with AM becomes "00". Any other AM hour is used as it
            // stands, so "9" is later padded to "09".
            if (DisplayTime == TimeFormat.Is12Hour && CurrentAMPM == PMDesignator && int.TryParse(CurrentHour, out int h))
            {
                time = h == 12 ? "12" : (h + 12).ToString("00");
            }
            else if (DisplayTime == TimeFormat.Is12Hour && CurrentHour == "12")
            {
                time = "00";
            }
            // Text is parsed with the current culture. If parsing fails, date is
            // DateTime.MinValue, whose year 1 is replaced below, so the result starts with
            // "20000101".
            DateTime.TryParse(Text, out DateTime date);
            
            int year = date.Year;
            // Only the year is replaced when it is out of range, so 2150-06-09 becomes 2000-06-09.
            if (year < 2000 || year > 2099)
            {
                year = 2000;
            }
            // For example, 2024-03-05 with hour "15", minute "7" and second "09" gives
            // "20240305150709".
            var resultTimeString = year.ToString("0000") + date.Month.ToString("00") + date.Day.ToString("00") + time.PadLeft(2, '0') + CurrentMinute.PadLeft(2, '0') + CurrentSecond.PadLeft(2, '0');

            // With isAllSettings, the three selections are always emitted and the date and time is
            // added only when the second value is exactly "Off". The branch below treats any value
            // other than "On" as the date-time case. Both branches need non-null selections, or
            // reading Name throws.
            if (isAllSettings)
            {
                var list = new List<KeyValuePair<string, Value>>();
                list.Add(new KeyValuePair<string, Value>(DisplayNameID1, SelectedOption1.Name));
                list.Add(new KeyValuePair<string, Value>(DisplayNameID2, SelectedOption2.Name));
                list.Add(new KeyValuePair<string, Value>(DisplayNameID3, SelectedOption3.Name));
                if (SelectedOption1.Name == "On" && SelectedOption2.Name == "Off")
                {
                    list.Add(new KeyValuePair<string, Value>(DisplayNameID4, resultTimeString));
                }
                
                return list;
            }
            else
            {
                // A first value other than "On" emits only the first key. When the first two are
                // both "On", the time zone goes out; otherwise the composed date and time goes
                // out.
                if(SelectedOption1.Name == "On")
                {
                    if(SelectedOption2.Name == "On")
                    {
                        return new List<KeyValuePair<string, Value>>()
                        {
                            new KeyValuePair<string, Value>(DisplayNameID1, SelectedOption1.Name),
                             new KeyValuePair<string, Value>(DisplayNameID2, SelectedOption2.Name),
                              new KeyValuePair<string, Value>(DisplayNameID3, SelectedOption3.Name)
                        };
                    }
                    else
                    {
                        return new List<KeyValuePair<string, Value>>()
                        {
                            new KeyValuePair<string, Value>(DisplayNameID1, SelectedOption1.Name),
                             new KeyValuePair<string, Value>(DisplayNameID2, SelectedOption2.Name),
                              new KeyValuePair<string, Value>(DisplayNameID4, resultTimeString),
                        };
                    }
                }
                return new List<KeyValuePair<string, Value>>()
                {
                    new KeyValuePair<string, Value>(DisplayNameID1, SelectedOption1.Name),
                };
            }
        }

        /// <summary>
        /// 時刻
        /// </summary>
        public string CurrentHour
        {
            get => _currentHour;
            set
            {
                // A number is passed to Clamp with the 1 to 12 range in 12-hour mode and 0 to 23
                // otherwise. It is stored through int.ToString, so no leading zero is kept, unlike
                // minutes and seconds.
                if (int.TryParse(value, out int result))
                {
                    result = this.DisplayTime == TimeFormat.Is12Hour ? result.Clamp(1, 12) : result.Clamp(0, 23);
                    this.RaiseAndSetIfChanged(ref _currentHour, result.ToString());
                }
                else
                {
                    // Non-numeric text other than the empty string is dropped and the previous
                    // hour stays. Empty text is accepted so the field can be cleared while typing,
                    // and ValidateTime fills it later.
                    if (value == "")
                    {
                        this.RaiseAndSetIfChanged(ref _currentHour, value);
                    }
                }


            }
        }

        /// <summary>
        /// 分
        /// </summary>
        public string CurrentMinute
        {
            get => _currentMinute;
            set
            {
                if (int.TryParse(value, out int result))
                {
                    // A value from 0 to 9 keeps its typed width, so "05" stays "05" and "5" stays
                    // "5", while a longer form such as "005" or "+5" is stored as "05". Larger
                    // values are clamped to 59 and stored as plain digits.
                    if (result >= 0 && result <= 9)
                    {
                        this.RaiseAndSetIfChanged(ref _currentMinute, result.ToString(value.Length > 1 ? "00" : "0"));
                    }
                    else
                    {
                        result = result.Clamp(0, 59);
                        this.RaiseAndSetIfChanged(ref _currentMinute, result.ToString());
                    }
                }
                else
                {
                    // As with the hour, other non-numeric text leaves the stored minute unchanged.
                    if (value == "")
                    {
                        this.RaiseAndSetIfChanged(ref _currentMinute, value);
                    }
                }

            }
        }

        /// <summary>
        /// 秒
        /// </summary>
        public string CurrentSecond
        {
            get => _currentSecond;
            set
            {
                if (int.TryParse(value, out int result))
                {
                    // This uses the same rule as minutes: single digits keep the typed width, and
                    // other numbers are clamped to 0 to 59.
                    if (result >= 0 && result <= 9)
                    {
                        this.RaiseAndSetIfChanged(ref _currentSecond, result.ToString(value.Length > 1 ? "00" : "0"));
                    }
                    else
                    {
                        result = result.Clamp(0, 59);
                        this.RaiseAndSetIfChanged(ref _currentSecond, result.ToString());
                    }
                }
                else
                {
                    // Unparsable non-empty text is ignored here as well, and empty text is kept
                    // for ValidateTime to fill.
                    if (value == "")
                    {
                        this.RaiseAndSetIfChanged(ref _currentSecond, value);
                    }
                }

            }
        }

        /// <summary>
        /// AM/PM
        /// </summary>
        public string CurrentAMPM
        {
            get => _currentAMPM;
            set => this.RaiseAndSetIfChanged(ref _currentAMPM, value);
        }

        /// <summary>
        /// 現在時刻
        /// </summary>
        public DateTime CurrentDate
        {
            get => _currentDate;
            set
            {
                // Every assignment also rewrites Text with the date part only, so choosing a date
                // through this property replaces any date typed into Text.
                this.RaiseAndSetIfChanged(ref _currentDate, value);
                this.Text = this.CurrentDate.Date.ToString();
            }
        }

        /// <summary>
        /// SetCurrentDateTime fills these from the culture, and UpdateValue and
        /// AggregateConfigurations compare CurrentAMPM against them.
        /// </summary>
        public string AMDesignator { get; set; }

        public string PMDesignator { get; set; }

        public string TimeSeparator { get; set; }

        public string NowDate
        {
            get { return _nowDate; }
            set
            {
                this.RaiseAndSetIfChanged(ref _nowDate, value);
            }
        }

        public string Text
        {
            get { return _text; }
            set { this.RaiseAndSetIfChanged(ref _text, value); }
        }

        public TimeFocus FocusItem { get; set; }
        public void FocusHour() => FocusItem = TimeFocus.Hour;

        public void FocusMinute() => FocusItem = TimeFocus.Minute;

        public void FocusSecond() => FocusItem = TimeFocus.Second;

        /// <summary>
        /// In 24-hour mode focus stays where it was, so Up and Down never target the hidden AM/PM
        /// field.
        /// </summary>
        public void FocusAMPM()
        {
            if (DisplayTime == TimeFormat.Is12Hour)
            {
                FocusItem = TimeFocus.AMPM;
            }
        }

        /// <summary>
        /// Nothing in this class assigns Step, so it keeps the default value of 0.
        /// </summary>
        public int Step { get; }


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

        private void UpdateValue(int st)
        {
            if (FocusItem == TimeFocus.Hour)
            {
                // A blank or unparsable hour starts from the step alone, so Up from a blank hour
                // gives 1 and Down gives -1 before ClampTime.
                var hour = int.TryParse(CurrentHour, out int result) ? result + st : st;
                // AM/PMの切り替えの必要性をみる
                hour = this.DisplayTime == TimeFormat.Is12Hour ? hour.ClampTime(1, 12) : hour.ClampTime(0, 23);
                if (this.DisplayTime == TimeFormat.Is12Hour)
                {
                    // The flip is decided on the hour after ClampTime. It happens when the result
                    // is 12 after stepping up, as in 11 to 12, or 11 after stepping down, as in 12
                    // to 11, which matches where a clock changes between AM and PM.
                    if (st == 1 && hour == 12)
                    {
                        CurrentAMPM = CurrentAMPM == AMDesignator ? PMDesignator : AMDesignator;
                    }
                    else if (st == -1 && hour == 11)
                    {
                        CurrentAMPM = CurrentAMPM == AMDesignator ? PMDesignator : AMDesignator;
                    }
                }
                CurrentHour = hour.ToString();
            }
            else if (FocusItem == TimeFocus.Minute)
            {
                var min = int.TryParse(CurrentMinute, out int result) ? result + st : st;
                min = min.ClampTime(0, 59);
                // A stepped single digit has length 1, so the setter stores "5" rather than "05".
                // AggregateConfigurations pads it back later.
                CurrentMinute = min.ToString();
            }
            else if (FocusItem == TimeFocus.Second)
            {
                var sec = int.TryParse(CurrentSecond, out int result) ? result + st : st;
                sec = sec.ClampTime(0, 59);
                CurrentSecond = sec.ToString();
            }
            else
            {
                if (this.DisplayTime == TimeFormat.Is12Hour && FocusItem == TimeFocus.AMPM)
                {
                    // If CurrentAMPM matches neither designator, for example null after a 24-hour
                    // load, the toggle sets it to AMDesignator.
                    CurrentAMPM = CurrentAMPM == AMDesignator ? PMDesignator : AMDesignator;
                }
            }
        }

        /// <summary>
        /// The defaults go through the setters. A blank 12-hour hour ends up stored as "1" and a
        /// 24-hour one as "0", while "00" for the minute or second keeps both digits because its
        /// length is 2.
        /// </summary>
        public void ValidateTime()
        {
            if (CurrentHour == "" || CurrentHour == null)
            {
                CurrentHour = DisplayTime == TimeFormat.Is12Hour ? "01" : "00";
            }

            if (CurrentMinute == "" || CurrentMinute == null)
            {
                CurrentMinute = "00";
            }

            if (CurrentSecond == "" || CurrentSecond == null)
            {
                CurrentSecond = "00";
            }
        }
    }
}
