/*
 * Dialog window for a CheckSettingViewModel that closes itself when the view model's OKCommand
 * emits and puts keyboard focus on the save control once loaded.
 */
using System;
using System.Windows;
using System.Reactive.Linq;
using System.Windows.Controls;
using ReactiveUI;
using DeviceSettingsTool.App.ViewModels;

namespace DeviceSettingsTool.App.Views
{
    public partial class CheckSettingView : Window, IViewFor<CheckSettingViewModel>
    {
        /// <summary>
        /// After InitializeComponent builds the XAML content, WhenAnyObservable follows whichever
        /// ViewModel is current, so assigning a new view model switches to its OKCommand; while
        /// ViewModel is null, nothing fires.
        /// </summary>
        public CheckSettingView() : base()
        {
            InitializeComponent();

            // コマンド発行時に画面表示から非表示を行う
            this.WhenAnyObservable(x => x.ViewModel.OKCommand)
                .Subscribe(_ => Close());
        }

        public CheckSettingViewModel ViewModel
        {
            get { return (CheckSettingViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ViewModel.
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(CheckSettingViewModel), typeof(CheckSettingView), new PropertyMetadata(null));

        object ReactiveUI.IViewFor.ViewModel
        {
            get { return ViewModel; }
            // A value that is not a CheckSettingViewModel makes this cast throw
            // InvalidCastException.
            set { this.ViewModel = (CheckSettingViewModel)value; }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Initial keyboard focus goes to the save control.
            save.Focus();
        }
    }
}
