/*
 * Backs an options dialog with one checkbox that suppresses fetch errors at startup, seeded from
 * the loaded InitialSettings. Running OK writes the checkbox's current value back through
 * InitialSettingsComponent, along with the file dialog path as it was loaded, into the user's
 * application data folder. Cancel runs an empty action, so nothing is written.
 */
using System;
using System.IO;
using System.Reactive;
using DeviceSettingsTool.App.Models.Components;
using DeviceSettingsTool.App.Models.Configurations;
using ReactiveUI;
namespace DeviceSettingsTool.App.ViewModels
{
    public class OptionSettingsViewModel : ReactiveUI.ReactiveObject
    {
        private ReactiveCommand<Unit, Unit> _okCommand;
        private ReactiveCommand<Unit, Unit> _cancelCommand;
        public OptionSettingsViewModel(InitialSettings initialSettings)

        {
            DoNotShowFetchError = initialSettings.DoNotShowFetchErrorAtStartup;
            // Snapshot of the value at construction; nothing in this class changes it afterwards,
            // unlike DoNotShowFetchError, which follows the checkbox.
            DoNotShowFetchErrorDefault = initialSettings.DoNotShowFetchErrorAtStartup;
            OKCommand = ReactiveCommand.Create(() =>
            {
                var component = new InitialSettingsComponent();
                component.WriteConfig(DoNotShowFetchError, initialSettings.FileDialogPath, AppDataDirectory());
            });
            CancelCommand = ReactiveCommand.Create(() =>
            {

            });
        }
        public ReactiveCommand<Unit, Unit> OKCommand
        {
            get { return _okCommand; }
            set { this.RaiseAndSetIfChanged(ref _okCommand, value); }
        }
        public ReactiveCommand<Unit, Unit> CancelCommand
        {
            get { return _cancelCommand; }
            set { this.RaiseAndSetIfChanged(ref _cancelCommand, value); }
        }
        private bool _doNotShowFetchError;
        public bool DoNotShowFetchError
        {
            get { return _doNotShowFetchError; }
            set { this.RaiseAndSetIfChanged(ref _doNotShowFetchError, value); }
        }
        public bool DoNotShowFetchErrorDefault { get; set; }

        /// <summary>
        /// Appends the fixed vendor and tool folder names to the current user's ApplicationData
        /// folder; the path is rebuilt on each OK.
        /// </summary>
        private static string AppDataDirectory()
        {
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                Path.Combine("ExampleVendor", "DeviceSettingsTool"));
        }
    }
}
