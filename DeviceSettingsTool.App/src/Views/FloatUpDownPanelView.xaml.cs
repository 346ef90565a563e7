/*
 * Edits a floating-point number in a single text box. Typed characters are limited to digits, the
 * current culture's decimal separator and a minus sign. Up and Down run the view model's commands
 * without marking the key handled. A paste is cancelled unless the whole pasted string parses as a
 * float.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DeviceSettingsTool.App.ViewModels;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Windows.Threading;
using System;

namespace DeviceSettingsTool.App.Views
{
    public partial class FloatUpDownPanelView : UserControl
    {
        public FloatUpDownPanelView()
        {
            this.InitializeComponent();
            // The typed-input filter does not see pasted text, so pastes are checked separately in
            // OnPaste.
            DataObject.AddPastingHandler(textBox, OnPaste);
        }

        public void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var NumberDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;  //Can be "." or ","

            // Each check looks only at the typed characters, not at the text the box would end up
            // with.
            e.Handled = !new Regex("[0-9]").IsMatch(e.Text);
            if (e.Handled)
            {
                if (e.Text == (NumberDecimalSeparator) || e.Text == "-")
                    e.Handled = false;
            }
        }
        
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var datavm = textBox?.DataContext as FloatUpDownPanelViewModel;
            switch (e.Key)
            {
                case (Key.Up):
                    datavm?.UpCommand?.Execute()?.Subscribe();

                    break;
                case (Key.Down):
                    datavm?.DownCommand?.Execute()?.Subscribe();
                		  
                    break;
            }
        }

        /// <summary>
        /// float.TryParse uses the current culture here, the same culture whose decimal separator
        /// the typing filter allows.
        /// </summary>
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            // Check if it can be converted or not
            if (!float.TryParse(e.SourceDataObject.GetData(typeof(string)).ToString(), out var num))
                e.CancelCommand();
        }		
    }
}
