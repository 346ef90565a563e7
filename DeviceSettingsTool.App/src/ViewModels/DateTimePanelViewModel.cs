/*
 * Holds the editable date and time of a device clock panel, seeded from the local clock and the
 * current culture's time format. The view sets FocusItem through the Focus methods, and UpCommand
 * and DownCommand then step the focused hour, minute, second or AM/PM through UpdateValue. The
 * hour, minute and second setters accept only numbers or empty text, passing numbers through
 * Calculation.Clamp for the active range. AggregateConfigurations fills empty fields, converts the
 * hour to 24-hour form and emits one yyyyMMddHHmmss string keyed by the panel name.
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
    public class DateTimePanelViewModel : PanelViewModelBase
    {
        public DateTimePanelViewModel()
            : this("Default display id") { }

        public DateTimePanelViewModel(string displayNameID)
        {

            // The fields are filled from the clock before the commands exist. FocusItem starts on
            // the hour, so up/down change the hour until another Focus method runs.
            DisplayNameID = displayNameID;
            SetCurrentDateTime();
            FocusItem = TimeFocus.Hour;
            CurrentCommand = ReactiveCommand.Create(() =>
            {
                SetCurrentDateTime();
            });

            UpCommand = ReactiveCommand.Create(() =>
            {
                UpdateValue(1);
            });

            DownCommand = ReactiveCommand.Create(() =>
            {
                UpdateValue(-1);
            });
        }

        private void SetCurrentDateTime()
        {
            // A single DateTime.Now read feeds both the date and time fields, so they agree.
            // NowDate and Text hold the date in the current culture's default string form, which
            // AggregateConfigurations later parses back with DateTime.TryParse.
            var now = DateTime.Now;
            CurrentDate = now;
            NowDate = now.Date.ToString();
            Text = NowDate;
            var dtf = CultureInfo.CurrentCulture.DateTimeFormat;
            AMDesignator = dtf.AMDesignator;
            PMDesignator = dtf.PMDesignator;
            TimeSeparator = dtf.TimeSeparator;
            // Only ":" and "." are kept as the separator; any other culture separator becomes ".".
            if(TimeSeparator != ":" && TimeSeparator != ".")
            {
                TimeSeparator = ".";
            }

            // A long time pattern with an AM/PM designator selects 12-hour mode. Going through the
            // setter, "hh" at 9 o'clock yields "09", which is stored as "9" because CurrentHour
            // keeps i.ToString().
            if (dtf.LongTimePattern.Contains("tt"))
            {
                CurrentHour = now.ToString("hh");
                CurrentMinute = now.ToString("mm");
                CurrentSecond = now.ToString("ss");
                CurrentAMPM = now.ToString("tt");
                DisplayTime = TimeFormat.Is12Hour;
            }
            else
            {
                // Set before the hour, so "HH" (00..23) is not clamped with a previous 12-hour
                // mode.
                DisplayTime = TimeFormat.Is24Hour;
                CurrentHour = now.ToString("HH");
                CurrentMinute = now.ToString("mm");
                CurrentSecond = now.ToString("ss");
            }
        }

        public string DisplayNameID { get; }

        /// <summary>
        /// A plain property with no change notice. It selects the hour range in the CurrentHour
        /// setter and the hour conversion in AggregateConfigurations.
        /// </summary>
        public TimeFormat DisplayTime { get; set; }

        private ReactiveCommand<Unit, Unit> _currentCommand;
        public ReactiveCommand<Unit, Unit> CurrentCommand
        {
            get => _currentCommand;
            set => this.RaiseAndSetIfChanged(ref _currentCommand, value);
        }

        private string _currentHour;
        private string _currentMinute;
        private string _currentSecond;
        private string _currentAMPM;
        private DateTime _currentDate;

        public override IEnumerable<KeyValuePair<string, Value>> AggregateConfigurations(bool isAllSettings = false)
        {
            // Filling empty fields first ensures PadLeft below gets text. In 12-hour mode the hour
            // is moved to 00..23: 3 with PMDesignator gives 15, 12 with AM gives 00, and 12 with
            // PM stays 12.
            ValidateTime();
            string hour = CurrentHour;
            if (DisplayTime == TimeFormat.Is12Hour && int.TryParse(CurrentHour, out int i))
            {
                if (CurrentAMPM == PMDesignator)
                {
                    i = i == 12 ? 12 : i + 12;
                }
                else if (i == 12)
                {
                    i = 0;
                }
                hour = i.ToString("00");
            }
            // If Text does not parse, dateTime stays DateTime.MinValue, whose year 1 is replaced
            // by 2000 with month and day 01. Years outside 2000..2099 become 2000 but keep their
            // month and day. For example, 5 March 2024 with hour 15, minute "7" and second "5"
            // gives "20240305150705".
            DateTime.TryParse(Text, out DateTime dateTime);

            int tmpYear = dateTime.Year;
            if (tmpYear < 2000 || tmpYear > 2099)
            {
                tmpYear = 2000;
            }
            string textVal = tmpYear.ToString("0000") + dateTime.Month.ToString("00") + dateTime.Day.ToString("00") + hour.PadLeft(2, '0') + CurrentMinute.PadLeft(2, '0') + CurrentSecond.PadLeft(2, '0');
            return new List<KeyValuePair<string, Value>>()
            {
                new KeyValuePair<string, Value>(DisplayNameID, textVal)
            };
        }


        public string CurrentHour
        {
            get => _currentHour;
            set
            {
                // Non-numeric, non-empty input is ignored and the old value stays. A number goes
                // through Calculation.Clamp with 1..12 or 0..23 according to DisplayTime and is
                // stored without a leading zero, so "07" becomes "7".
                if (int.TryParse(value, out int i)) //数値の場合
                {
                    i = DisplayTime == TimeFormat.Is12Hour ? Calculation.Clamp(i, 1, 12) : Calculation.Clamp(i, 0, 23);
                    this.RaiseAndSetIfChanged(ref _currentHour, i.ToString());
                }
                else if (value == "")
                {
                    this.RaiseAndSetIfChanged(ref _currentHour, value);
                }
            }
        }
        public string CurrentMinute
        {
            get => _currentMinute;
            set
            {
                if (int.TryParse(value, out int i)) //数値の場合
                {
                    // A single digit keeps its typed width, so "05" stays "05" and "005" becomes
                    // "05", while "75" is clamped to "59".
                    if (i >= 0 && i <= 9) //0~9の場合、数値の正常可にかかわらず入力した通りの値を入力・表示させる
                    {
                        this.RaiseAndSetIfChanged(ref _currentMinute, i.ToString(value.Length > 1 ? "00" : "0"));
                    }
                    else
                    {
                        i = Calculation.Clamp(i, 0, 59);
                        this.RaiseAndSetIfChanged(ref _currentMinute, i.ToString());
                    }
                }
                else if (value == "")
                {
                    this.RaiseAndSetIfChanged(ref _currentMinute, value);
                }

            }
        }
        public string CurrentSecond
        {
            get => _currentSecond;
            set
            {
                // Follows the same rules as CurrentMinute: single digits keep their typed width,
                // larger numbers go through Clamp with 0..59, empty text is stored, and other text
                // is ignored.
                if (int.TryParse(value, out int i)) //数値の場合
                {
                    if (i >= 0 && i <= 9) //0~9の場合、数値の正常可にかかわらず入力した通りの値を入力・表示させる
                    {
                        this.RaiseAndSetIfChanged(ref _currentSecond, i.ToString(value.Length > 1 ? "00" : "0"));
                    }
                    else
                    {
                        i = Calculation.Clamp(i, 0, 59);
                        this.RaiseAndSetIfChanged(ref _currentSecond, i.ToString());
                    }
                }
                else if (value == "")
                {
                    this.RaiseAndSetIfChanged(ref _currentSecond, value);
                }
            }
        }
        public string CurrentAMPM
        {
            get => _currentAMPM;
            set => this.RaiseAndSetIfChanged(ref _currentAMPM, value);
        }
        
        // CalendarDatePicker用
        public DateTime CurrentDate
        {
            get => _currentDate;
            set
            {
                // Every date set here, for example from the calendar picker, rewrites Text with
                // its date part, so Text is what AggregateConfigurations reads.
                this.RaiseAndSetIfChanged(ref _currentDate, value);
                Text = CurrentDate.Date.ToString();
            }
        }

        public string AMDesignator { get; set; }
        public string PMDesignator { get; set; }
        public string TimeSeparator { get; set; }
        
        private string _nowDate;
        public string NowDate
        {
            get => _nowDate;
            set
            {
                this.RaiseAndSetIfChanged(ref _nowDate, value);
            }
        }
        private string _text;
        public string Text
        {
            get => _text;
            set
            {
                this.RaiseAndSetIfChanged(ref _text, value);
            }
        }

        // 入力された要素を判定するフラグ
        public TimeFocus FocusItem { get; set; }
        public void FocusHour()
        {
            FocusItem = TimeFocus.Hour;
        }
        public void FocusMinute()
        {
            FocusItem = TimeFocus.Minute;
        }
        public void FocusSecond()
        {
            FocusItem = TimeFocus.Second;
        }
        public void FocusAMPM()
        {
            // In 24-hour mode the focus stays where it was, so up/down never flip the designator
            // there.
            if (DisplayTime == TimeFormat.Is12Hour)
            {
                FocusItem = TimeFocus.AMPM;
            }
        }

        public int Step { get; }

        private ReactiveCommand<Unit, Unit> _upCommand;
        public ReactiveCommand<Unit, Unit> UpCommand
        {
            get => _upCommand;
            set => this.RaiseAndSetIfChanged(ref _upCommand, value);
        }

        private ReactiveCommand<Unit, Unit> _downCommand;
        public ReactiveCommand<Unit, Unit> DownCommand
        {
            get => _downCommand;
            set => this.RaiseAndSetIfChanged(ref _downCommand, value);
        }

        public static DateTimePanelViewModel From(Panel panel, Capabilities capabilities)
        {
            string panelName = panel.Name;
            // Returns null when no DateTimeParameter entry carries the panel name.
            var feature = capabilities.DateTimeParameter.Where(x => x.Name == panelName).FirstOrDefault();
            if (feature == null) return null;
            return new DateTimePanelViewModel(panelName);
        }

        // 時間入力フィールドで↑↓ボタンが押下された時の処理
        private void UpdateValue(int st)
        {
            // st is +1 for Up and -1 for Down. An empty or non-numeric field starts from st
            // itself, and the sum then goes through Calculation.ClampTime with the mode's range.
            if (FocusItem == TimeFocus.Hour)
            {
                int tmpHour = int.TryParse(CurrentHour, out int valueInt) ? valueInt + st : st; //押下前の値 + ステップ値(int型)
                tmpHour = DisplayTime == TimeFormat.Is12Hour ? Calculation.ClampTime(tmpHour, 1, 12) : Calculation.ClampTime(tmpHour, 0, 23);

                if (DisplayTime == TimeFormat.Is12Hour)
                {
                    // The designator flips when stepping up lands on 12 or stepping down lands on
                    // 11, so 11 AM up gives 12 PM and 12 PM down gives 11 AM. It flips before the
                    // new hour is written.
                    if (st == 1 && tmpHour == 12)
                    {
                        CurrentAMPM = CurrentAMPM == AMDesignator ? PMDesignator : AMDesignator;
                    } 
                    else if (st == -1 && tmpHour == 11)
                    {
                        CurrentAMPM = CurrentAMPM == AMDesignator ? PMDesignator : AMDesignator;
                    }
                }

                CurrentHour = tmpHour.ToString();
            }
            else if (FocusItem == TimeFocus.Minute)
            {
                int tmpMin = int.TryParse(CurrentMinute, out int valueInt) ? valueInt + st : st;
                tmpMin = Calculation.ClampTime(tmpMin, 0, 59);
                CurrentMinute = tmpMin.ToString();
            }
            else if (FocusItem == TimeFocus.Second)
            {
                int tmpSec = int.TryParse(CurrentSecond, out int valueInt) ? valueInt + st : st;
                tmpSec = Calculation.ClampTime(tmpSec, 0, 59);
                CurrentSecond = tmpSec.ToString();
            }
            else if (DisplayTime == TimeFormat.Is12Hour && FocusItem == TimeFocus.AMPM)
            {
                // If CurrentAMPM matches neither designator, it becomes AMDesignator.
                CurrentAMPM = CurrentAMPM == AMDesignator ? PMDesignator : AMDesignator;
            }
        }

        /// <summary>
        /// Empty or null fields get a start value through the setters. In 12-hour mode the hour
        /// "01" is stored as "1"; in 24-hour mode the hour "00" is stored as "0"; minutes and
        /// seconds keep "00" because their setters preserve a two-character single digit.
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
