/*
 * Shows an editable clock made of hour, minute, second, am/pm and date text boxes, and advances it
 * once a second from a dispatcher timer while nobody is editing it. The constructor picks 12-hour
 * or 24-hour rollover from the current culture's long time pattern. The tick handler reads the
 * boxes, adds one second and carries into minutes, hours, the am/pm designator and the date. Focus
 * handlers stop the timer while a segment is being edited, and lost-focus handlers or a button
 * click start it again. Key handlers filter typed characters, move focus between segments with the
 * arrow keys, and run the view model's up and down commands.
 */
using DeviceSettingsTool.App.ViewModels;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace DeviceSettingsTool.App.Views
{
    public partial class ComboBoxWithDateTimePanelView : UserControl
    {
        private DispatcherTimer dispatcherTimer;
        /// <summary>
        /// The DataContext is untyped here, so each handler casts it to
        /// ComboBoxWithDateTimePanelViewModel and skips the call when the cast yields null.
        /// </summary>
        private object VM => this.DataContext;
        /// <summary>
        /// Chosen once in the constructor; it decides whether the hour wraps at 12 or at 24 and
        /// whether am/pm toggles.
        /// </summary>
        DeviceSettingsTool.App.ViewModels.TimeFormat DisplayTime;

        /// <summary>
        /// Holds the four time boxes in their left-to-right order: hour, minute, second, am/pm.
        /// </summary>
        private readonly List<TextBox> _segments = new List<TextBox>();

        public ComboBoxWithDateTimePanelView()
        {
            this.InitializeComponent();

            _segments.Add(hour);
            _segments.Add(minute);
            _segments.Add(second);
            _segments.Add(ampm);
            dispatcherTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
            // A one-second interval, so each tick adds exactly one second to the displayed time.
            dispatcherTimer.Interval = new TimeSpan(0,0,1);            
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            // A running timer keeps the view alive, so it runs only while the view is loaded.
            Loaded += (sender, e) => dispatcherTimer.Start();
            Unloaded += (sender, e) => dispatcherTimer.Stop();

            string longTimePattern = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
            // A "tt" in the pattern means the culture shows an am/pm designator, so the clock runs
            // in 12-hour mode.
            if (longTimePattern.Contains("tt"))
            {
                DisplayTime = DeviceSettingsTool.App.ViewModels.TimeFormat.Is12Hour;
            }
            else
                DisplayTime = DeviceSettingsTool.App.ViewModels.TimeFormat.Is24Hour;

        }
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            int sec;
            // A segment that does not parse counts as 0, so an empty box restarts from zero on the
            // next tick.
            int.TryParse(second.Text, out sec);
            int min;
            int.TryParse(minute.Text, out min);
            int hr;
            int.TryParse(hour.Text, out hr);
            var dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
            var am = dateTimeFormat.AMDesignator;
            var pm = dateTimeFormat.PMDesignator;
            DateTime currentDate;
            // If the date text does not parse, currentDate stays DateTime.MinValue, and any
            // rollover writes the day after it.
            DateTime.TryParse(date.Text, out currentDate);

            sec++;
            // Higher units are written back only when a carry happens, so most ticks change only
            // the seconds box.
            if (sec == 60)
            {
                sec = 0;
                min++;
                if (min == 60)
                {
                    min = 0;
                    hr++;
                    // In 12-hour mode, 12:59:59 becomes 1:00:00 with the designator unchanged,
                    // because the hour goes from 12 to 13 and wraps to 1.
                    if (hr == 13 && DisplayTime == DeviceSettingsTool.App.ViewModels.TimeFormat.Is12Hour)
                        hr = 1;
                    else if (hr == 12 && DisplayTime == DeviceSettingsTool.App.ViewModels.TimeFormat.Is12Hour)
                    {
                        // At 11:59:59 the hour reaches 12 and the designator flips. PM to AM means
                        // midnight was crossed, so the date moves on a day. AM to PM (noon) leaves
                        // the date alone.
                        ampm.Text = ampm.Text == am ? pm : am;
                        if (ampm.Text == am)
                        {
                            // Date.ToString() uses the current culture's general pattern, so the
                            // box also shows a midnight time after a rollover.
                            date.Text = currentDate.AddDays(1).Date.ToString();
                        }
                    }
                    else if (hr == 24 && DisplayTime == DeviceSettingsTool.App.ViewModels.TimeFormat.Is24Hour)
                    {
                        hr = 0;
                        date.Text = currentDate.AddDays(1).Date.ToString();
                    }
                    // The hour is written without padding, while minutes and seconds always get
                    // two digits.
                    hour.Text = hr.ToString();
                }
                minute.Text = min.ToString("00");
            }
            second.Text = sec.ToString("00");
        }
        public void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
               int result;
                // Builds the text the box would hold once the selection is replaced by the typed
                // text. For example, "12" with its "2" selected and "a" typed gives "1a". That
                // fails to parse, so the input is refused.
                bool success = int.TryParse(textBox.Text.Remove(textBox.SelectionStart, textBox.SelectionLength).Insert(textBox.SelectionStart, e.Text), out result);
                e.Handled = !(success);
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var vm = textBox?.DataContext as ComboBoxWithDateTimePanelViewModel;
            switch (e.Key)
            {
                case Key.Up:
                    // A ReactiveUI command's Execute returns an observable that does nothing until
                    // it is subscribed to, so Subscribe is what actually runs the command.
                    vm?.UpCommand?.Execute()?.Subscribe();
                    break;
                case Key.Down:
                    vm?.DownCommand?.Execute()?.Subscribe();
                    break;
            }
        }

        private void hour_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // IsMatch accepts text that contains a digit anywhere. Anything else is marked handled
            // so it never reaches the box.
            e.Handled = !new Regex("[0-9]").IsMatch(e.Text);
            this.InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.V, ModifierKeys.Control));
            this.InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.Insert, ModifierKeys.Shift));
        }

        private void hour_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var vm = textBox?.DataContext as ComboBoxWithDateTimePanelViewModel;
            switch (e.Key)
            {
                case Key.Up:
                    // Marking the arrow key handled stops the text box from moving its caret.
                    // SelectAll afterwards lets the next digit replace the whole segment.
                    e.Handled = true;
                    vm?.UpCommand?.Execute()?.Subscribe();
                    hour.SelectAll();
                    break;
                case Key.Down:
                    e.Handled = true;
                    vm?.DownCommand?.Execute()?.Subscribe();
                    hour.SelectAll();
                    break;
                // The hour has no Left case because it is the first segment.
                // MoveFocusToPreviousSegment would also return early for it.
                case Key.Right:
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
            var vm = textBox?.DataContext as ComboBoxWithDateTimePanelViewModel;
            switch (e.Key)
            {
                case Key.Up:
                    e.Handled = true;
                    vm?.UpCommand?.Execute()?.Subscribe();
                    minute.SelectAll();
                    break;
                case Key.Down:
                    e.Handled = true;
                    vm?.DownCommand?.Execute()?.Subscribe();
                    minute.SelectAll();
                    break;
                case Key.Right:
                    e.Handled = true;
                    MoveFocusToNextSegment(minute);
                    break;
                case Key.Left:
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
            var vm = textBox?.DataContext as ComboBoxWithDateTimePanelViewModel;
            switch (e.Key)
            {
                case Key.Up:
                    e.Handled = true;
                    vm?.UpCommand?.Execute()?.Subscribe();
                    second.SelectAll();
                    break;
                case Key.Down:
                    e.Handled = true;
                    vm?.DownCommand?.Execute()?.Subscribe();
                    second.SelectAll();
                    break;
                case Key.Right:
                    e.Handled = true;
                    MoveFocusToNextSegment(second);
                    break;
                case Key.Left:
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
            var vm = textBox?.DataContext as ComboBoxWithDateTimePanelViewModel;
            switch (e.Key)
            {
                case Key.Up:
                    e.Handled = true;
                    vm?.UpCommand?.Execute()?.Subscribe();
                    ampm.SelectAll();
                    break;
                case Key.Down:
                    e.Handled = true;
                    vm?.DownCommand?.Execute()?.Subscribe();
                    ampm.SelectAll();
                    break;
                // Right is left unhandled here because am/pm is the last segment, so the text box
                // handles the key itself.
                case Key.Right:
                    break;
                case Key.Left:
                    e.Handled = true;
                    MoveFocusToPreviousSegment(ampm);
                    break;
            }
        }

        /// <summary>
        /// Clears the selection first, then lets WPF keyboard navigation pick the previous element
        /// in tab order. The hour box is the first segment, so moving back from it does nothing.
        /// </summary>
        private void MoveFocusToPreviousSegment(TextBox currentTextBox)
        {
            if (currentTextBox == hour)
                return;
            currentTextBox.SelectionLength = 0;
            currentTextBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
        }
        /// <summary>
        /// Works like the previous-segment helper in the other direction. The am/pm box is the last
        /// segment, so moving forward from it does nothing.
        /// </summary>
        private void MoveFocusToNextSegment(TextBox currentTextBox)
        {
            if (currentTextBox == ampm)
                return;
            currentTextBox.SelectionLength = 0;
            currentTextBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        private void hour_GotFocus(object sender, RoutedEventArgs e)
        {
            (VM as ComboBoxWithDateTimePanelViewModel)?.FocusHour();
            hour.SelectAll();
            // Stops the clock so the tick handler does not overwrite a segment while it is being
            // edited.
            dispatcherTimer.Stop();
        }

        private void minute_GotFocus(object sender, RoutedEventArgs e)
        {
            (VM as ComboBoxWithDateTimePanelViewModel)?.FocusMinute();
            minute.SelectAll();
            dispatcherTimer.Stop();
        }

        private void second_GotFocus(object sender, RoutedEventArgs e)
        {
            (VM as ComboBoxWithDateTimePanelViewModel)?.FocusSecond();
            second.SelectAll();
            dispatcherTimer.Stop();
        }

        private void ampm_GotFocus(object sender, RoutedEventArgs e)
        {
            (VM as ComboBoxWithDateTimePanelViewModel)?.FocusAMPM();
            ampm.SelectAll();
            dispatcherTimer.Stop();
        }
        private void hour_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Restarts the clock once editing ends. An empty hour becomes the lowest valid hour
            // for the mode: 1 in 12-hour mode, 0 in 24-hour mode.
            dispatcherTimer.Start();
            //Enforce at least a 1 or 0 value
            if (hour.Text == "")          
                hour.Text = (DisplayTime == DeviceSettingsTool.App.ViewModels.TimeFormat.Is12Hour) ? "1" : "0";
        }

        private void minute_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            dispatcherTimer.Start();
            //Enforce at least a 0 value
            if (minute.Text == "")
                minute.Text = "0";
        }
        private void second_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            dispatcherTimer.Start();
            //Enforce at least a 0 value
            if (second.Text == "")
                second.Text = "0";
        }

        private void ampm_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The am/pm box has no empty-text default. It only restarts the clock.
            dispatcherTimer.Start();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Restarts the clock after a button click.
            dispatcherTimer.Start();
        }
        private void date_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Accepts text containing a digit. Anything refused by that test gets a second chance
            // if it contains a slash, so "/" passes and a letter is still refused.
            e.Handled = !new Regex("[0-9]").IsMatch(e.Text);
            if (e.Handled)
                e.Handled = !new Regex("/").IsMatch(e.Text);
            
            this.InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.V, ModifierKeys.Control));
            this.InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.Insert, ModifierKeys.Shift));
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Keys consumed by an input method arrive as ImeProcessed. Handling them at the
            // control level keeps IME composition out of every segment.
            if (e.Key == Key.ImeProcessed)
            {
                e.Handled = true; // clear the IME
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
