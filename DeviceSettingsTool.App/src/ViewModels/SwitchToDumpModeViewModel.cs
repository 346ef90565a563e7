/*
 * Holds OK and NO commands, each created with an empty action, so executing either one does
 * nothing by itself. Both properties have setters that raise change notification, so a command can
 * be replaced with one that does real work.
 */
using System.Reactive;
using ReactiveUI;

namespace DeviceSettingsTool.App.ViewModels
{
    public class SwitchToDumpModeViewModel : ReactiveObject
    {
        public SwitchToDumpModeViewModel()
        {          
            OKCommand = ReactiveCommand.Create(() => {});
            NOCommand = ReactiveCommand.Create(() => {});
        }

        private  ReactiveCommand<Unit, Unit> _okCommand;
        public ReactiveCommand<Unit, Unit> OKCommand
        {
            get => _okCommand;
            set => this.RaiseAndSetIfChanged(ref _okCommand, value);
        }

        private  ReactiveCommand<Unit, Unit> _noCommand;
        public ReactiveCommand<Unit, Unit> NOCommand
        {
            get => _noCommand;
            set => this.RaiseAndSetIfChanged(ref _noCommand, value);
        }
    }
}
