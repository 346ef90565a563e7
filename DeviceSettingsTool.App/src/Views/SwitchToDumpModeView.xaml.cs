/*
 * Confirmation dialog for switching to dump mode. The constructor fills the message from the
 * display-name repository in the current culture. The view model's OK and NO commands each set
 * DialogResult and close the window, so the caller reads true or false from ShowDialog. The view
 * model is stored in a dependency property, and the untyped IViewFor accessor forwards to it by
 * casting.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using DeviceSettingsTool.App.ViewModels;
using ReactiveUI;
using DeviceSettingsTool.App.Models.Configurations;
using DeviceSettingsTool.App.ViewModels.DisplayName;

namespace DeviceSettingsTool.App.Views
{
    public partial class SwitchToDumpModeView : Window, IViewFor<SwitchToDumpModeViewModel>, IActivatableView
    {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel), typeof(SwitchToDumpModeViewModel), typeof(SwitchToDumpModeView), new PropertyMetadata(null));
        public SwitchToDumpModeViewModel ViewModel
        {
            get
            {
                return (SwitchToDumpModeViewModel)GetValue(ViewModelProperty);
            }
            set
            {
                SetValue(ViewModelProperty, value);
            }
        }
        object IViewFor.ViewModel
        {
            get
            {
                return ViewModel;
            }
            set
            {
                ViewModel = (SwitchToDumpModeViewModel)value;
            }
        }

        public SwitchToDumpModeView()
        {
            InitializeComponent();
            message.Text = DisplayNameRepository.Find(ID.ConfirmDumpMode, System.Globalization.CultureInfo.CurrentCulture);
            // WhenAnyObservable follows whatever ViewModel is current, so nothing fires while it
            // is null and a replacement view model's commands are picked up; setting DialogResult
            // is only allowed on a window opened with ShowDialog.
            this.WhenAnyObservable(v => v.ViewModel.OKCommand).Subscribe(_ =>
            {
                DialogResult = true;
                Close();
            });
            this.WhenAnyObservable(v => v.ViewModel.NOCommand).Subscribe(_ =>
            {
                DialogResult = false;
                Close();
            });
        }
    }
}
