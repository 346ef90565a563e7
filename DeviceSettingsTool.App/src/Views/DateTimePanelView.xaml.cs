/*
 * Shows a running clock split into four text-box segments (hour, minute, second, am/pm) plus a
 * date box, and lets the user edit it. A one-second DispatcherTimer moves the clock forward by
 * rewriting the segment texts, carrying seconds into minutes, hours, the am/pm designator and the
 * date. Focusing a segment selects its text, reports the segment to the DateTimePanelViewModel and
 * stops the timer. Losing focus or clicking the button starts the timer again, so a tick never
 * rewrites a value while it is being typed. Key handlers limit what each box accepts, send Up and
 * Down to view-model commands, and use Left and Right to move between segments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DeviceSettingsTool.App.ViewModels;

namespace DeviceSettingsTool.App.Views
{
    /// <summary>Interaction logic for DateTimePanelView.xaml</summary>
    public partial class DateTimePanelView : UserControl
    {
        readonly List<TextBox> _segments = new List<TextBox>();

        /// <summary>
        /// Set once in the constructor from the current culture. It is 12-hour when the long time
        /// pattern contains the "tt" designator and 24-hour otherwise. It decides how the tick
        /// wraps the hour and what an emptied hour box falls back to.
        /// </summary>
        TimeFormat DisplayTime;

        DispatcherTimer dispatcherTimer;
		
        /// <summary>
        /// Left untyped. Each use casts it with as, so with any other DataContext the Focus calls
        /// do nothing.
        /// </summary>
        object VM { get { return this.DataContext; } }

        public DateTimePanelView()
        {
            this.InitializeComponent();
            this._segments.Add(hour);
            this._segments.Add(minute);
            this._segments.Add(second);
            this._segments.Add(ampm);
			
            dispatcherTimer = new DispatcherTimer(DispatcherPriority.Normal);
            // One tick per second. Each tick adds one second to whatever the boxes show, so the
            // clock follows the displayed text rather than the system time.
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            dispatcherTimer.Tick += dispatcherTimer_Tick;
            // A running timer keeps the view alive, so it runs only while the view is loaded.
            Loaded += (sender, e) => dispatcherTimer.Start();
            Unloaded += (sender, e) => dispatcherTimer.Stop();
            //Morning and Evening
            if(CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.Contains("tt")) 
                DisplayTime = TimeFormat.Is12Hour;
            else
                DisplayTime = TimeFormat.Is24Hour;
        }	
		
        /// <summary>
        /// Reads the segments as numbers and adds one second with carry. Text that does not parse
        /// counts as 0, and a date that does not parse becomes DateTime.MinValue. Example in
        /// 12-hour mode at 11:59:59 PM: seconds reach 60 and wrap to 0, minutes reach 60 and wrap
        /// to 0, and the hour becomes 12. The designator then flips to AM and the date moves to the
        /// next day, so the boxes end as "12", "00", "00".
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
	   
            int.TryParse(second.Text, out int intSecond);
            int.TryParse(minute.Text, out int intMinute);
            int.TryParse(hour.Text, out int intHour);
            var am = CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator;
            var pm = CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator;
            DateTime.TryParse(date.Text, out DateTime currentDate);
            intSecond++;
            // Only the segments that change are rewritten: the hour box only on a minute carry,
            // and the minute box only on a second carry.
            if (intSecond == 60)
            {
                intSecond = 0;
                intMinute++;
                if(intMinute == 60)
                {
                    intMinute = 0;
                    intHour++;
                    // In 12-hour mode the hour runs from 1 to 12. Going past 12 gives 1 without
                    // touching the designator, while reaching 12 is where AM and PM swap.
                    if(intHour == 13 && DisplayTime == TimeFormat.Is12Hour) 
                        intHour =1;
                    else if(intHour == 12 && DisplayTime == TimeFormat.Is12Hour)
                    {
                        ampm.Text = (ampm.Text == am)? pm: am;
                        // The date moves forward only when PM swaps to AM, at midnight; the swap
                        // at noon keeps the date. The new date is written in the culture's default
                        // DateTime format.
                        if (ampm.Text == am)
                            date.Text = currentDate.AddDays(1).Date.ToString();
					}
                    else if(intHour == 24 && DisplayTime == TimeFormat.Is24Hour)
                    {
                        // In 24-hour mode, 23 rolls over to 0 and the date moves forward one day.
                        intHour = 0;										
                        date.Text = currentDate.AddDays(1).Date.ToString();
                    }
                    // The hour is written without padding ("7"), while minutes and seconds always
                    // get two digits ("07").
                    hour.Text = intHour.ToString();
                }
                minute.Text = intMinute.ToString("00");
            }
            second.Text = (intSecond).ToString("00");
	   
        }
        /// <summary>
        /// Accepts the typed text only if the box's text, with the selection replaced by that
        /// input, still parses as an int. Example: "12" with "2" selected and "a" typed gives "1a",
        /// which fails, so the input is dropped.
        /// </summary>
        public void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var result = int.TryParse(textBox.Text.Remove(textBox.SelectionStart, textBox.SelectionLength).Insert(textBox.SelectionStart, e.Text), out int rnum);
            e.Handled = !result;
        }
		
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The key is not marked handled, so the text box still receives Up and Down after the
            // command runs.
            var datavm = textBox?.DataContext as DateTimePanelViewModel;
            switch (e.Key)
            {
                case (Key.Up): datavm?.UpCommand?.Execute()?.Subscribe();
                    break;
                case (Key.Down): datavm?.DownCommand?.Execute()?.Subscribe();
                    break;
            }
        }
        private void hour_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Refuses the input unless it contains a digit. The two key bindings map Ctrl+V and
            // Shift+Insert to NotACommand, so those paste shortcuts do nothing in this view.
            e.Handled = !new Regex("[0-9]").IsMatch(e.Text);
            this.InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.V, ModifierKeys.Control));
            this.InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.Insert, ModifierKeys.Shift));
        }
        private void hour_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var datavm = textBox?.DataContext as DateTimePanelViewModel;
            switch (e.Key)
            {
                case (Key.Up):
                    // Marking the key handled stops the box's own handling of it. Selecting the
                    // whole hour again lets the next typed digit replace it.
                    e.Handled = true;
                    datavm?.UpCommand?.Execute()?.Subscribe();
                    hour.SelectAll();
                    break;
                case (Key.Down):
                    e.Handled = true;
                    datavm?.DownCommand?.Execute()?.Subscribe();
                    hour.SelectAll();
                    break;
                // The hour is the first segment, so it has only a Right case; the am/pm box, the
                // last segment, has only a Left case.
                case (Key.Right):
                    e.Handled = true;
                    MoveFocusToNextSegment(hour);
                    break;
            }
        }

        private void minute_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !new Regex("[0-9]").IsMatch(e.Text);
            this.InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.V, ModifierKeys.Control));
            this.InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.Insert, ModifierKeys.Shift));
        }
        private void minute_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var datavm = textBox?.DataContext as DateTimePanelViewModel;
            switch (e.Key)
            {
                case (Key.Up):
                    e.Handled = true;
                    datavm?.UpCommand?.Execute()?.Subscribe();
                    minute.SelectAll();
                    break;
                case (Key.Down):
                    e.Handled = true;
                    datavm?.DownCommand?.Execute()?.Subscribe();
                    minute.SelectAll();
                    break;
                case (Key.Right):
                    e.Handled = true;
                    MoveFocusToNextSegment(minute);
                    break;
                case (Key.Left):
                    e.Handled = true;
                    MoveFocusToPreviousSegment(minute);
                    break;
            }
        }
        private void second_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !new Regex("[0-9]").IsMatch(e.Text);
            this.InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.V, ModifierKeys.Control));
            this.InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.Insert, ModifierKeys.Shift));
        }
        private void second_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var datavm = textBox?.DataContext as DateTimePanelViewModel;
            switch (e.Key)
            {
                case (Key.Up):
                    e.Handled = true;
                    datavm?.UpCommand?.Execute()?.Subscribe();
                    second.SelectAll();
                    break;
                case (Key.Down):
                    e.Handled = true;
                    datavm?.DownCommand?.Execute()?.Subscribe();
                    second.SelectAll();
                    break;
                case (Key.Right):
                    e.Handled = true;
                    MoveFocusToNextSegment(second);
                    break;
                case (Key.Left):
                    e.Handled = true;
                    MoveFocusToPreviousSegment(second);
                    break;
            }
        }
        private void ampm_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The am/pm box takes the designator's letters, so only digits are refused.
            e.Handled = new Regex("[0-9]").IsMatch(e.Text);
            this.InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.V, ModifierKeys.Control));
            this.InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.Insert, ModifierKeys.Shift));
        }
        private void ampm_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var datavm = textBox?.DataContext as DateTimePanelViewModel;
            switch (e.Key)
            {
                case (Key.Up):
                    e.Handled = true;
                    datavm?.UpCommand?.Execute()?.Subscribe();
                    ampm.SelectAll();
                    break;
                case (Key.Down):
                    e.Handled = true;
                    datavm?.DownCommand?.Execute()?.Subscribe();
                    ampm.SelectAll();
                    break;
                case (Key.Left):
                    e.Handled = true;
                    MoveFocusToPreviousSegment(ampm);
                    break;
            }
        }
        /// <summary>
        /// Does nothing for the hour box, the first segment. For any other box it clears the
        /// selection and asks WPF for the previous focusable element, so moving between segments
        /// follows the tab order.
        /// </summary>
        private void MoveFocusToPreviousSegment(TextBox currentTextBox)
        {
            if (currentTextBox != hour)
            {
                currentTextBox.SelectionLength = 0;
                currentTextBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                return;
            }
        }
        /// <summary>
        /// Mirrors the previous-segment move. It does nothing for the am/pm box, the last segment;
        /// from any other box, focus goes to the next element in the tab order.
        /// </summary>
        private void MoveFocusToNextSegment(TextBox currentTextBox)
        {
            if (currentTextBox != ampm)
            {
                currentTextBox.SelectionLength = 0;
                currentTextBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                return;
            }
        }
        /// <summary>
        /// Every segment follows the same pattern: report it to the view model, select all its text
        /// so typing replaces it, and stop the timer so a tick cannot rewrite the box during the
        /// edit.
        /// </summary>
        private void hour_GotFocus(object sender, RoutedEventArgs e)
        {
            (VM as DateTimePanelViewModel)?.FocusHour();
            hour.SelectAll();
            dispatcherTimer.Stop();
        }
        private void minute_GotFocus(object sender, RoutedEventArgs e)
        {
            (VM as DateTimePanelViewModel)?.FocusMinute();
            minute.SelectAll();
            dispatcherTimer.Stop();
        }
        private void second_GotFocus(object sender, RoutedEventArgs e)
        {
            (VM as DateTimePanelViewModel)?.FocusSecond();
            second.SelectAll();
            dispatcherTimer.Stop();
        }
        private void ampm_GotFocus(object sender, RoutedEventArgs e)
        {
            (VM as DateTimePanelViewModel)?.FocusAMPM();
            ampm.SelectAll(); dispatcherTimer.Stop();
        }

        /// <summary>
        /// Starts the timer again and refills an emptied hour box. It uses "1" in 12-hour mode,
        /// whose hours run from 1 to 12, and "0" in 24-hour mode.
        /// </summary>
        private void hour_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            dispatcherTimer.Start();
            if (hour.Text == "")
            {
                if (DisplayTime == TimeFormat.Is12Hour)
                    hour.Text = "1";
                else
                    hour.Text = "0";
            }
        }

        /// <summary>
        /// An emptied minute box becomes "0". The tick pads it to "00" only on the next minute
        /// carry.
        /// </summary>
        private void minute_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            dispatcherTimer.Start();
            if (minute.Text == "")
                minute.Text = "0";
        }

        /// <summary>
        /// Like the other segments, leaving the second box restarts the timer.
        /// </summary>
        private void second_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            dispatcherTimer.Start();
            if (second.Text == "")
                second.Text = "0";
        }

        /// <summary>
        /// The am/pm box gets no fallback text when it is left empty.
        /// </summary>
        private void ampm_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            dispatcherTimer.Start();
        }

        /// <summary>
        /// Besides loading and a segment losing focus, this is the only place the timer starts
        /// again.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            dispatcherTimer.Start();
        }

        private void date_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A digit passes at once. Other input is accepted only if it contains a slash, so the
            // date separators can be typed.
            e.Handled = !new Regex("[0-9]").IsMatch(e.Text);
            if (e.Handled)
                e.Handled = !new Regex("/").IsMatch(e.Text);
            this.InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.V, ModifierKeys.Control));
            this.InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.Insert, ModifierKeys.Shift));
        }
		
        /// <summary>
        /// Swallows IME-processed keys so composition input cannot get past the digit filters. It
        /// then calls the base OnPreviewKeyDown.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.ImeProcessed)
                e.Handled = true;
            base.OnPreviewKeyDown(e);
        }
    }
}
