/*
 * Starts the program in a fixed order: it claims a named mutex so that one instance runs, points
 * ReactiveUI's main scheduler at the UI thread, and registers the dialog and settings services. It
 * then builds MainViewModel from the Config folder and the default print queue, and only after
 * that shows the window. A failure while building the view model ends the program with a message
 * box instead of a window.
 */
using System;
using System.Globalization;
using System.IO;
using System.Printing;
using System.Reactive.Concurrency;
using System.Threading;
using System.Windows;
using DeviceSettingsTool.App.Exceptions;
using DeviceSettingsTool.App.Models;
using DeviceSettingsTool.App.Models.Components;
using DeviceSettingsTool.App.Models.Configurations;
using DeviceSettingsTool.App.Models.Services;
using DeviceSettingsTool.App.ViewModels;
using DeviceSettingsTool.App.ViewModels.DisplayName;
using DeviceSettingsTool.App.Views;
using DeviceSettingsTool.App.Views.Component;
using ReactiveUI;

namespace DeviceSettingsTool.App
{
    /// <summary>
    /// Starts one instance of the tool: sets the dialog and settings services, loads the model
    /// descriptions from the Config folder beside the program, and opens MainWindow on the
    /// Windows default printer, then fetches its settings.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Held in a static field for the life of the process, because a mutex object that went out
        /// of reach could be collected and free the name, letting a second instance start.
        /// </summary>
        private static Mutex _mutex;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // A second start brings the running window to the front instead.
            _mutex = new Mutex(true, "DeviceSettingsTool.App", out bool createdNew);
            // createdNew is false when another process already owns the name, so this process ends
            // before any service or window is set up.
            if (!createdNew)
            {
                new WindowActivator().ActivateMainWindowOfOtherProcess();
                Shutdown();
                return;
            }

            // Set before any view model exists, so ReactiveUI observables deliver on the WPF
            // dispatcher context that is current during OnStartup.
            RxApp.MainThreadScheduler = new SynchronizationContextScheduler(SynchronizationContext.Current);
            new MessageDialogServiceHolder().SetService(new MessageDialogService());
            new CheckBoxsDialogServiceHolder().SetService(new CheckBoxsDialogService());
            new InitialSettingsServiceHolder().SetService(new InitialSettingsComponent());
            DirectoryUtils.SafeCreateDirectory(MainViewModel.AppDataDirectory());

            MainViewModel viewModel;
            try
            {
                var configDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config");
                var modelDescriptionService = new ModelDescriptionComponent();
                modelDescriptionService.LoadConfig(configDir);
                var commonDescriptionService = new CommonDescriptionComponent();
                commonDescriptionService.LoadConfig(configDir);
                var spoolerService = new WindowsSpoolerComponent();

                viewModel = new MainViewModel(modelDescriptionService, spoolerService,
                    new DeviceCommunicationComponent(spoolerService), LocalPrintServer.GetDefaultPrintQueue().Name,
                    new ModelInitializationComponent(), commonDescriptionService);
            }
            catch (InstallPrinterException)
            {
                Stop("PrinterUninstallError");
                return;
            }
            catch (Exception)
            {
                // Every exception other than InstallPrinterException, including one from loading
                // the config, shows UnExpextedError.
                Stop(ID.UnExpextedError);
                return;
            }

            var window = new MainWindow { ViewModel = viewModel };
            MainWindow = window;
            window.Show();
            // ReactiveCommand.Execute does nothing until it is subscribed, so the empty Subscribe
            // is what starts the first fetch, once the window is on screen.
            viewModel.FetchSettingsAtStartup.Execute().Subscribe();
        }

        private void Stop(string displayNameID)
        {
            var c = CultureInfo.CurrentCulture;
            MessageBoxEx.Show(null, DisplayNameRepository.Find(displayNameID, c), DisplayNameRepository.Find("Error", c),
                MessageBoxButton.OK, MessageBoxImage.Hand);
            Shutdown();
        }
    }
}
