/*
 * Restricts a text box to integer input and lets the arrow keys step the value. Typed and pasted
 * text is checked before it reaches the box, a popup warns when input is refused, and the popup is
 * hidden on the next keystroke or when focus leaves.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using DeviceSettingsTool.App.ViewModels;

namespace DeviceSettingsTool.App.Views
{
    /// <summary>
    /// IntegerUpDownPanelView.xaml の相互作用ロジック
    /// </summary>
    public partial class IntegerUpDownPanelView : UserControl
    {
        /// <summary>
        /// クラスを初期化します。
        /// </summary>
        public IntegerUpDownPanelView()
        {
            InitializeComponent();

            // クリップボードからのペーストを検査するハンドラを追加する
            DataObject.AddPastingHandler(this.textBox, new DataObjectPastingEventHandler(OnPaste));
        }


        /// <summary>
        /// 未確定文字列入力前のテキストボックスのイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントの送信元オブジェクト</param>
        /// <param name="e">テキストコンポジションイベントのデータ</param>
        public void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            popup.IsOpen = false;

            // 入力チェック
            if (!new Regex("[0-9]").IsMatch(e.Text))
            {
                popup.IsOpen = true;
            }

            textBox.ToolTip = null;
            // Marking the event handled keeps a character that failed the same test out of the
            // text box.
            e.Handled = !new Regex("[0-9]").IsMatch(e.Text);
        }

        /// <summary>
        /// キーが押下されたときのイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントの送信元オブジェクト</param>
        /// <param name="e">キーイベントのデータ</param>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Arrow keys are left to default handling when the data context is not this view
            // model.
            if (!(textBox?.DataContext is IntegerUpDownPanelViewModel vm))
                return;

            switch (e.Key)
            {
                case Key.Up:
                    // Execute returns an observable, which is subscribed so the command runs;
                    // other keys pass through unchanged.
                    vm.UpCommand?.Execute()?.Subscribe();
                    break;

                case Key.Down:
                    vm.DownCommand?.Execute()?.Subscribe();
                    break;
            }
        }

        /// <summary>
        /// クリップボードから貼り付けがされた際のイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントの送信元オブジェクト</param>
        /// <param name="e">データオブジェクトのペーストイベントのデータ</param>
        void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            // Pasted text must parse as a whole int: "42" or "-7" is accepted, while "4.2" or
            // "abc" opens the popup and cancels the paste.
            if (!int.TryParse(e.SourceDataObject.GetData(typeof(string)).ToString(), out int ret))
            {
                popup.IsOpen = true;
                e.CancelCommand();
            }
        }
        /// <summary>
        /// フォーカスを失った際のイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントの送信元オブジェクト</param>
        /// <param name="e">キーボードフォーカス変更イベントのデータ</param>
        private void TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            popup.IsOpen = false;
        }
    }
}
