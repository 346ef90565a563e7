/*
 * A WPF dialog window that drives an OptionSettingsViewModel through ReactiveUI. The constructor
 * subscribes to the view model's OK and Cancel commands with WhenAnyObservable, which follows
 * whichever ViewModel is currently assigned, so setting ViewModel after construction still
 * connects the buttons. OK closes with a true result and Cancel just closes; initial focus goes to
 * the OK button.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using ReactiveUI;
using DeviceSettingsTool.App.Appl.Extensions;
using DeviceSettingsTool.App.ViewModels;

namespace DeviceSettingsTool.App.Views
{
    /// <summary>
    /// 設定のビュー
    /// </summary>
    public partial class OptionSettingsView : Window, IViewFor<OptionSettingsViewModel>, IActivatableView
    {
        public OptionSettingsView()
        {
            InitializeComponent();

            // OKボタン押下
            this.WhenAnyObservable(x => x.ViewModel.OKCommand)
                .Subscribe(_ =>
                {
                    // Setting DialogResult makes ShowDialog return true, and it throws if the
                    // window was not opened with ShowDialog.
                    DialogResult = true;
                    Close();
                });

            // キャンセルボタン押下
            this.WhenAnyObservable(x => x.ViewModel.CancelCommand)
                .Subscribe(_ =>
                {
                    // DialogResult stays unset here, so ShowDialog returns false.
                    Close();
                });

            // フォーカスをOKボタンに移動
            FocusManager.SetFocusedElement(
                FocusManager.GetFocusScope(OKButton), OKButton);
        }

        /// <summary>
        /// ViewModel
        /// </summary>
        public OptionSettingsViewModel ViewModel
        {
            get { return (OptionSettingsViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }
        /// <summary>
        /// The default is null, so neither command subscription fires until a view model is
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(OptionSettingsViewModel), typeof(OptionSettingsView), new PropertyMetadata(null));

        /// <summary>
        /// ReactiveUI assigns the view model through this untyped property, and the cast throws for
        /// any other type.
        /// </summary>
        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            set { ViewModel = (OptionSettingsViewModel)value; }
        }
    }
}
