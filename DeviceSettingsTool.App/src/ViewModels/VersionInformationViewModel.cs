/*
 * Holds a single OK command created with an empty action, so executing it does nothing by itself;
 * replacing it raises change notification.
 */
using System.Reactive;
using ReactiveUI;

namespace DeviceSettingsTool.App.ViewModels
{
    public class VersionInformationViewModel : ReactiveObject
    {
        public VersionInformationViewModel()
        {
            OKCommand = ReactiveCommand.Create(() => {});
        }

        private ReactiveCommand<Unit, Unit> _okCommand;
        public ReactiveCommand<Unit, Unit> OKCommand
        {
            get => _okCommand;
            set => this.RaiseAndSetIfChanged(ref _okCommand, value);
        }
    }
}
