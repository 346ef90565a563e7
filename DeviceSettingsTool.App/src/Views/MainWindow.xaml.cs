/*
 * Code-behind for the main window, which connects a ReactiveUI MainViewModel to WPF dialogs and
 * menus. Each command observable the view model exposes is subscribed here. When one emits a task,
 * a modal ProgressView is shown with localized strings from Find, and some handlers reset
 * IsUpdateDisableChecks after the dialog closes. The File and Maintenance menus are rebuilt from
 * the view model's Functionalities whenever SelectedPrinter changes. Each menu item binds by name
 * to a "<key>Command" on the DataContext, so DataContext must track ViewModel.
 */
using DeviceSettingsTool.App.Models;
using DeviceSettingsTool.App.Models.Configurations;
using DeviceSettingsTool.App.Models.Services;
using DeviceSettingsTool.App.ViewModels;
using DeviceSettingsTool.App.ViewModels.DisplayName;
using ReactiveUI;
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using DeviceSettingsTool;
using DeviceSettingsTool.Command;

namespace DeviceSettingsTool.App.Views
{
    public partial class MainWindow : Window, IViewFor<MainViewModel>
    {
        public MainWindow()
        {
            // InitializeComponent creates the named elements (File, Maintenance, applyButton,
            // fetchButton) that CreateMenuItem and the event handlers use, so it runs before any
            // subscription.
            InitializeComponent();

            // PreviewKeyDown tunnels from the window down, so Escape is seen here even when a
            // child control has focus.
            PreviewKeyDown += HandleEsc;

            // Keeps DataContext equal to ViewModel, so the XAML bindings and the command bindings
            // made in CreateFrom resolve against the current view model.
            this.WhenAnyValue(x => x.ViewModel)
                .Subscribe(x => DataContext = x);

            // WhenAnyObservable follows whichever observable the current ViewModel exposes and
            // switches when ViewModel is replaced; any emission from ExitCommand closes the
            // window.
            this.WhenAnyObservable(x => x.ViewModel.ExitCommand)
                .Subscribe(_ => Close());

            // ShowDialog blocks until the progress dialog closes, so code after it in a handler
            // runs only once the task's dialog is dismissed.
            this.WhenAnyObservable(x => x.ViewModel.ApplyCommand)
                .Subscribe((task) =>
                {
                    new ProgressView(task, Find("ApplySettings"), Find("DeviceSettings"))
                    { Owner = this }.ShowDialog();
                });

            // The reset below runs only after ShowDialog returns, that is, after the fetch dialog
            // has been closed.
            this.WhenAnyObservable(x => x.ViewModel.FetchCommand)
                .Subscribe((task) =>
                {
                    new ProgressView(task, Find("FetchSettingsInProgress"), Find("DeviceSettings"))
                    { Owner = this }.ShowDialog();

                    // Whether it has succeeded to obtain the setting value, it will return to the updated view
                    ViewModel.IsUpdateDisableChecks = MainViewModel.UpdateCheck.Default;
                }); 
            
            // The window is activated before the modal dialog opens so the startup fetch is shown
            // in front.
            this.WhenAnyObservable(x => x.ViewModel.FetchSettingsAtStartup)
                .Subscribe((task) =>
                {
                    // Activate self
                    this.Activate();

                    // Initial settings are read when the task arrives rather than cached, so a
                    // value changed through the options dialog is seen here.
                    InitialSettings initialSettings = new InitialSettingsServiceHolder().GetService().GetInitialSettings();
                        
                    // The stored DoNotShowFetchErrorAtStartup flag is passed as ProgressView's
                    // fourth argument; the other fetch paths omit it.
                    new ProgressView(task, Find("FetchSettingsInProgress"), Find("DeviceSettings"), initialSettings.DoNotShowFetchErrorAtStartup) { Owner = this }.ShowDialog();
                });

            this.WhenAnyObservable(x => x.ViewModel.SavePrintLogInFileCommand)
                .Subscribe((task) =>
                {
                    new ProgressView(task, Find("SavePrintLogInFileInProgress"), Find("DeviceSettings"))
                    { Owner = this }.ShowDialog();
                });

            this.WhenAnyObservable(x => x.ViewModel.CheckPrintHeadStatusCommand)
                .Subscribe((task) =>
                {
                    new ProgressView(task, Find("CheckPrintHeadStatusInProgress"), Find("DeviceSettings"))
                    { Owner = this }.ShowDialog();
                });

            this.WhenAnyObservable(x => x.ViewModel.FactoryResetCommand)
                .Subscribe((task) =>
                {
                    new ProgressView(task, Find("FactoryResetInProgress"), Find("DeviceSettings"))
                    { Owner = this }.ShowDialog();
                    // As after a fetch, the disable-check state returns to Default once the reset
                    // dialog closes.
                    ViewModel.IsUpdateDisableChecks = MainViewModel.UpdateCheck.Default;
                });

            this.WhenAnyObservable(x => x.ViewModel.FactoryResetNoNetworkCommand)
                .Subscribe((task) =>
                {
                    new ProgressView(task, Find("FactoryResetInProgress"), Find("DeviceSettings"))
                    { Owner = this }.ShowDialog();
                    // Same follow-up as the networked factory reset: IsUpdateDisableChecks goes
                    // back to Default after the dialog.
                    ViewModel.IsUpdateDisableChecks = MainViewModel.UpdateCheck.Default;
                });

            this.WhenAnyObservable(x => x.ViewModel.ResetOnlyDeviceSettingsCommand)
                .Subscribe((task) =>
                {
                    new ProgressView(task, Find("ResetDeviceSettingsInProgress"), Find("DeviceSettings"))
                    { Owner = this }.ShowDialog();
                    // Resetting only device settings also restores IsUpdateDisableChecks to
                    // Default.
                    ViewModel.IsUpdateDisableChecks = MainViewModel.UpdateCheck.Default;
                });

            this.WhenAnyObservable(x => x.ViewModel.DeleteTemplateAndDatabaseCommand)
                .Subscribe((task) =>
                {
                    new ProgressView(task, Find("DeleteTemplateAndDatabaseInProgress"), Find("DeviceSettings"))
                    { Owner = this }.ShowDialog();
                });

            this.WhenAnyObservable(x => x.ViewModel.DeletePrintLogCommand)
                .Subscribe((task) =>
                {
                    new ProgressView(task, Find("DeletePrintLogInProgress"), Find("DeviceSettings"))
                    { Owner = this }.ShowDialog();
                });

            this.WhenAnyObservable(x => x.ViewModel.CheckSettingCommand)
                .Subscribe(_ =>
                {
                    // The dialog gets the values the main view model holds right now: model
                    // description, current disable checks, current settings and the printer's
                    // admin flag.
                    var viewModel = new CheckSettingViewModel(ViewModel.SelectedModelDescription, ViewModel.CurrentDisableCheck, ViewModel.CurrentSettings, ViewModel.SelectedPrinter.IsAdminister);

                    new CheckSettingView
                    {
                        ViewModel = viewModel,
                        DataContext = viewModel,
                        Owner = this
                    }.ShowDialog();
                });

            this.WhenAnyObservable(x => x.ViewModel.AboutCommand)
                .Subscribe(_ =>
                {
                    var viewModel = new VersionInformationViewModel();

                    new VersionInformationView(ViewModel.CommonDescription)
                    {
                        ViewModel = viewModel,
                        DataContext = viewModel,
                        Owner = this
                    }.ShowDialog();
                });

            // Reports the error in a message box owned by this window, then closes the window once
            // the box is dismissed.
            this.WhenAnyObservable(x => x.ViewModel.ExitWhenNoPrinter)
                .Subscribe(_ => 
                {
                    MessageBoxEx.Show(this, Find("PrinterUninstallError"), Find("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    Close();
                });

            this.WhenAnyObservable(x => x.ViewModel.OptionSettingsCommand)
                .Subscribe(_ =>
                {
                    InitialSettings initialSettings = new InitialSettingsServiceHolder().GetService().GetInitialSettings();

                    var viewModel = new OptionSettingsViewModel(initialSettings);

                    var view = new OptionSettingsView();
                    view.ViewModel = viewModel;
                    view.DataContext = viewModel;
                    view.Owner = this;

                    // ShowDialog returns true only on confirmation; for false or null, meaning
                    // cancel or close, the view model's default value is written back instead of
                    // the edited one.
                    if (view.ShowDialog() == true)
                    {
                        initialSettings.DoNotShowFetchErrorAtStartup = view.ViewModel.DoNotShowFetchError;
                    }
                    else
                    {
                        initialSettings.DoNotShowFetchErrorAtStartup = view.ViewModel.DoNotShowFetchErrorDefault;
                    }
                });

            // The menus are rebuilt on every printer change because which Maintenance items appear
            // depends on that printer's IsAdminister.
            this.WhenAnyValue(x => x.ViewModel.SelectedPrinter)
                .Subscribe(
                    x => 
                    {
                        CreateMenuItem();
                    });

            this.WhenAnyObservable(x => x.ViewModel.DumpModeCommand)
                .Subscribe((task) =>
                {
                    // Uses the same "ApplySettings" caption as the apply command.
                    ProgressView windowInProgress = new ProgressView(task, Find("ApplySettings"), Find("DeviceSettings"));
                    windowInProgress.Owner = this;
                    windowInProgress.ShowDialog();
                });

            this.WhenAnyObservable(x => x.ViewModel.CheckPrinterInfoCommand)
                .Subscribe((task) =>
                {
                    // False is passed as the fourth ProgressView argument here.
                    new ProgressView(task, Find("FetchingDataInProgress"), Find("DeviceSettings"), false)
                    { Owner = this }.ShowDialog();
                   
                    // Because && short-circuits, Result is read only when Exception is null;
                    // reading Result on a faulted task would throw.
                    if(task.Exception == null && task.Result != null)
                    {
                        var viewModel = new CheckPrinterInfoViewModel(task.Result);
                        new CheckPrinterInfoView
                        {
                            ViewModel = viewModel,
                            DataContext = viewModel,
                            Owner = this
                        }.ShowDialog();
                    }
                });
        }
        /// <summary>
        /// Stored in the ViewModelProperty dependency property, whose default is null until a view
        /// model is assigned.
        /// </summary>
        public MainViewModel ViewModel
        {
            get { return (MainViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            // The cast throws InvalidCastException if a non-null value that is not a MainViewModel
            // is assigned.
            set { ViewModel = (MainViewModel)value; }
        }

        /// <summary>
        /// Create MenuItem with binding
        /// </summary>
        private void CreateMenuItem()
        {
            // Both menus are emptied first so repeated calls, one per printer change, do not add
            // items twice.
            File.Items.Clear();
            Maintenance.Items.Clear();

            // With no Functionalities both menus stay empty; when present, index 0 feeds File and
            // index 1 feeds Maintenance.
            if(ViewModel.Functionalities != null)
            {
                // True when the last thing added to Maintenance was a real item, or at the start,
                // so a separator is allowed.
                bool separator = true;
                foreach(var key in ViewModel.Functionalities[0].Options)
                {
                    if(key == "Separator") 
                    {
                        // In File every "Separator" key becomes a separator, since no File item is
                        // ever hidden.
                        File.Items.Add(new Separator());
                    }
                    else
                    {
                        File.Items.Add(CreateFrom(key));
                    }
                }
                foreach (var key in ViewModel.Functionalities[1].Options)
                {
                    if (key == "Separator")
                    {
                        // Collapses separators around hidden items. For a non-admin printer with
                        // [A, Separator, FactoryReset, Separator, B], the output is A, separator,
                        // B: the second separator is skipped because the hidden FactoryReset did
                        // not set the flag back to true.
                        if(separator)
                        {
                            Maintenance.Items.Add(new Separator());
                        }
                        separator = false;
                    }
                    else if(IsCheckAdminister(key, ViewModel.SelectedPrinter.IsAdminister))
                    {
                        // Only a visible item re-enables the next separator; hidden items leave
                        // the flag unchanged.
                        Maintenance.Items.Add(CreateFrom(key));
                        separator = true;
                    }
                }
            }
        }

        /// <summary>
        /// Check whether the administrator only item is displayed
        /// </summary>
        /// <param name="item">Menu item</param>
        /// <param name="isAdminister">admin set</param>
        /// <returns></returns>
        private bool IsCheckAdminister(string item, bool isAdminister)
        {
            // An administering printer shows every item; otherwise only the four keys below are
            // hidden.
            if(isAdminister)
            {
                return true;
            }
            // administrator only item
            if (item == "FactoryReset" ||
                item == "FactoryResetNoNetwork" ||
                item == "ResetOnlyDeviceSettings" ||
                item == "CheckPrintHeadStatus")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Get the display name of the main window menu
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private static string Find(string id)
        {
            // Looks up the display string for an id key in DisplayNameRepository under
            // CultureInfo.CurrentCulture.
            return DisplayNameRepository.Find(id, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Create the actual MenuItem
        /// </summary>
        /// <param name="item">Menu item</param>
        /// <returns></returns>
        private static MenuItem CreateFrom(string item)
        {
            var menu = new MenuItem
            {
                Header = Find(item)
            };

            // The command is bound by name on the DataContext, so key "FactoryReset" binds to
            // FactoryResetCommand; OneWay means the view only reads the command.
            menu.SetBinding(MenuItem.CommandProperty, new Binding(item + "Command") { Mode = BindingMode.OneWay });

            return menu;
        }

        #region event handler

        /// <summary>
        /// Handling button click events with context menus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            // Opens the button's context menu as a dropdown directly below it, at least as wide as
            // the button's Width.
            applyButton.ContextMenu.PlacementTarget = applyButton;
            applyButton.ContextMenu.Placement = PlacementMode.Bottom;
            applyButton.ContextMenu.MinWidth = applyButton.Width;
            applyButton.ContextMenu.IsOpen = true;
            // Marking the event handled stops it from routing further after the menu has been
            // opened.
            e.Handled = true;
        }

        /// <summary>
        /// Handling button keydown events with context menus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplyButton_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The Down arrow opens the same menu from the keyboard; other keys pass through
            // unhandled.
            if(e.Key == Key.Down)
            {
                applyButton.ContextMenu.PlacementTarget = applyButton;
                applyButton.ContextMenu.Placement = PlacementMode.Bottom;
                applyButton.ContextMenu.MinWidth = applyButton.Width;
                applyButton.ContextMenu.IsOpen = true;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handling button click events with context menus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FetchButton_Click(object sender, RoutedEventArgs e)
        {
            // Same dropdown behaviour as the apply button, applied to the fetch button's context
            // menu.
            fetchButton.ContextMenu.PlacementTarget = fetchButton;
            fetchButton.ContextMenu.Placement = PlacementMode.Bottom;
            fetchButton.ContextMenu.MinWidth = fetchButton.Width;
            fetchButton.ContextMenu.IsOpen = true;
            e.Handled = true;
        }

        /// <summary>
        /// Handling button keydown events with context menus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FetchButton_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                // The keyboard path mirrors FetchButton_Click so Down opens the fetch menu.
                fetchButton.ContextMenu.PlacementTarget = fetchButton;
                fetchButton.ContextMenu.Placement = PlacementMode.Bottom;
                fetchButton.ContextMenu.MinWidth = fetchButton.Width;
                fetchButton.ContextMenu.IsOpen = true;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Refreshes the printer list as it opens, so printers added or removed in Windows are seen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Printers_DropDownOpened(object sender, EventArgs e)
        {
            // Runs on every opening of the dropdown, so the list is refreshed before the user
            // picks from it.
            ViewModel.UpdatePrinterList();
        }

        /// <summary>
        /// Handling Escape key events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            // Escape closes the window from any focused child; other keys are left for normal
            // handling.
            if (e.Key == Key.Escape)
                Close();
        }
        #endregion

        /// <summary>
        /// The default value is null, so ViewModel stays null until a view model is assigned from
        /// outside the window.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(MainWindow), new PropertyMetadata(null));
    }
}
