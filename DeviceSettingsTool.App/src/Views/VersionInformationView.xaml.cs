using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DeviceSettingsTool.App.ViewModels;
using ReactiveUI;
using DeviceSettingsTool.App.Models.Configurations;
using DeviceSettingsTool.App.ViewModels.DisplayName;

namespace DeviceSettingsTool.App.Views
{
    /// <summary>
    /// VersionInformationView.xaml の相互作用ロジック
    /// </summary>
    public partial class VersionInformationView : Window,IViewFor<VersionInformationViewModel>, IActivatableView
    {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel), typeof(VersionInformationViewModel), typeof(VersionInformationView), new PropertyMetadata(null));
        public VersionInformationViewModel ViewModel
        {
            get
            {
                return (VersionInformationViewModel)GetValue(ViewModelProperty);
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
                ViewModel = (VersionInformationViewModel)value;
            }
        }

        public VersionInformationView(CommonDescription cd)
        {
            InitializeComponent();
            // OK is only observed once a ViewModel is set, and a later ViewModel's command takes
            // the place of the earlier one.
            this.WhenAnyObservable(v => v.ViewModel.OKCommand).Subscribe(_ =>
            {
                Close();
            });
            var c = System.Globalization.CultureInfo.CurrentCulture;
            // The looked-up text is a composite format string, so it needs a {0} placeholder to
            // show cd.Version, and unbalanced braces in it make string.Format throw
            // FormatException.
            version.Text = string.Format(DisplayNameRepository.Find("Version", c), cd.Version);
            copyright.Text = string.Format(DisplayNameRepository.Find("Copyright", c),cd.Copyright);
            licence.Text = cd.LicenceInformation;
            // Making OK the focused element of its focus scope gives it keyboard focus when the
            // window activates.
            FocusManager.SetFocusedElement(FocusManager.GetFocusScope(OKButton), OKButton);
        }
    }
}
