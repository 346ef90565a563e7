/*
 * Runs the main window of a printer settings tool. It lists the spooler printers that the model
 * descriptions support, tracks the selected one, and rebuilds the tab view models whenever the
 * printer, the fetched settings or an imported file changes. Tabs is an output property fed by
 * three merged streams. The pair PrinterSettings and IsUpdateDisableChecks decides how the next
 * rebuild treats existing values and which tab ends up selected. Device operations are ReactiveUI
 * commands that pass the printer and its model description to the device communication service,
 * with confirmation and result dialogs around them. Settings are also mirrored into an ini file in
 * the user's application data folder, and tab rebuilds read that file back through the model
 * initialization service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ReactiveUI;
using DeviceSettingsTool.App.Exceptions;
using DeviceSettingsTool.App.Models;
using DeviceSettingsTool.App.Models.Components;
using DeviceSettingsTool.App.Models.Configurations;
using DeviceSettingsTool.App.Models.Configurations.Capability;
using DeviceSettingsTool.App.Models.Services;
using DeviceSettingsTool.App.ViewModels.Components;
using DeviceSettingsTool.App.ViewModels.Services;
using DeviceSettingsTool.App.Views;
using DeviceSettingsTool.App.Views.Component;
using DeviceSettingsTool.Command;
using DeviceSettingsTool.Command.Exceptions;
using PrinterIOException = DeviceSettingsTool.Command.Exceptions.PrinterIOException;
using Exception = System.Exception;

namespace DeviceSettingsTool.App.ViewModels
{
    /// <summary>
    /// View model behind the main window. Construction needs the default printer to be among the
    /// supported printers, otherwise it throws InstallPrinterException.
    /// </summary>
    public class MainViewModel : ReactiveObject
    {
        /// <summary>
        /// Gives the model description of each printer, whose layout, capabilities and
        /// functionalities drive tab building and the available commands.
        /// </summary>
        private IModelDescriptionService _modelDescriptionService;
        /// <summary>
        /// Source of the installed printers, read at construction and again by UpdatePrinterList.
        /// </summary>
        private ISpoolerService _spoolerService;
        /// <summary>
        /// Performs every device exchange: fetch, apply, save command files, resets, logs, test
        /// prints and the Lot6 check.
        /// </summary>
        private IDeviceCommunicationService _deviceCommunicationService;
        private ICommonDescriptionService _commonDescriptionService;
        /// <summary>
        /// Reads and writes the per-driver ini configuration in AppDataDirectory() and holds
        /// imported settings until the tabs are rebuilt.
        /// </summary>
        private IModelInitializationService _modelInitializationService;
        /// <summary>
        /// Backing field of SelectedPrinter. It is assigned only at the end of the setter, so
        /// during the setter it still holds the previous printer.
        /// </summary>
        private Printer _selectedPrinter;

        /// <summary>
        /// Output-property helper behind Tabs. It holds whatever the latest of the three merged tab
        /// streams produced.
        /// </summary>
        private readonly ObservableAsPropertyHelper<IList<TabViewModel>> _tabs;

        private TabViewModel _selectedTab;

        /// <summary>
        /// Only printers for which IsSuppotedPrinter is true. Printers are added and removed in
        /// place by UpdatePrinterList, so bound views see individual changes.
        /// </summary>
        public ObservableCollection<Printer> Printers { get; }

        /// <summary>
        /// Changing the printer refreshes Functionalities and the shared SelectedInfo. Once
        /// construction has finished, it also asks the device whether the printer is a Lot6 model.
        /// </summary>
        public Printer SelectedPrinter
        {
            get => _selectedPrinter;
            set
            {
                // Null is ignored, so when UpdatePrinterList finds no replacement printer the
                // current selection stays.
                if (value == null) { return; }
                Functionalities = _modelDescriptionService.FindModelDescription(value).Capabilities.Functionalities;
                SelectedInfo.SelectedPrinter = value;
                // Reset before the device check, so a failed or skipped check leaves the flag
                // false rather than carrying over the previous printer's value.
                SelectedInfo.IsLot6Model = false;
                // PreSelectedPrinter is still null while the constructor assigns the default
                // printer, so the device query is skipped then and runs only for later selections.
                if(PreSelectedPrinter != null)
                {
                    var task = new Task(() =>
                    {
                        // Blocks on .Result inside the task because the check is asynchronous and
                        // the setter is synchronous.
                        SelectedInfo.IsLot6Model = _deviceCommunicationService.CheckIsLot6Model(value, _modelDescriptionService.FindModelDescription(value)).Result;

                    });
                    // Same driver as the previously selected printer: the existing tabs are
                    // usually kept by CreateTabs, so the AutoPowerOff combo box options are
                    // restored on them now.
                    if(_selectedPrinter.DriverName == value.DriverName)
                    {
                        UpdateLot6ComboBoxItem();
                    }
                    task.Start();
                    // Waits for the Lot6 check so that IsLot6Model is settled before the change
                    // notification below triggers a tab rebuild.
                    Task.WaitAll(task);
                }
                // Raising the change feeds the SelectedPrinter stream of the Tabs merge, which
                // calls CreateTabs with UpdateCheck.Default.
                this.RaiseAndSetIfChanged(ref _selectedPrinter, value);
            }
        }

        /// <summary>
        /// The printer the tabs were last built for. The private CreateTabs compares it with
        /// SelectedPrinter to decide whether a rebuild is needed.
        /// </summary>
        public Printer PreSelectedPrinter { get; set; }

        /// <summary>
        /// Mode of the next rebuild caused by PrinterSettings. No keeps the current tab index and
        /// the existing tabs when a fetch returns null. Every other value sends the user back to
        /// the first tab.
        /// </summary>
        public UpdateCheck IsUpdateDisableChecks { get; set; }

        /// <summary>
        /// The helper is null until ToProperty assigns it in the constructor, so early readers get
        /// null instead of an exception.
        /// </summary>
        public IList<TabViewModel> Tabs => _tabs?.Value;

        public TabViewModel SelectedTab
        {
            get => _selectedTab;
            set => this.RaiseAndSetIfChanged(ref _selectedTab, value);
        }

        /// <summary>
        /// Kept in step with SelectedTab by a subscription in the constructor, and read back after
        /// a fetch to select the same position in the rebuilt tabs.
        /// </summary>
        public int SelectedTabIndex { get; set; }
        public CommonDescription CommonDescription { get; set; }

        /// <summary>
        /// Snapshot filled by CheckSettingCommand, together with CurrentSettings and
        /// CurrentDisableCheck.
        /// </summary>
        public ModelDescription SelectedModelDescription { get; set; }

        public IEnumerable<KeyValuePair<string, Value>> CurrentSettings { get; set; }

        public IEnumerable<KeyValuePair<string, bool>> CurrentDisableCheck { get; set; }

        private IList<Functionality> _functionalities;

        /// <summary>
        /// Taken from the model description of the selected printer. Index 0 supplies the Options
        /// checked for SaveCommandFile, and index 1 supplies CheckPrinterInfoOptions.
        /// </summary>
        public IList<Functionality> Functionalities
        {
            get => _functionalities;
            set => this.RaiseAndSetIfChanged(ref _functionalities, value);
        }

        private bool _hasSaveCommandFile;
        /// <summary>
        /// True when the first functionality of the selected model lists "SaveCommandFile". It is
        /// recomputed on every tab build.
        /// </summary>
        public bool HasSaveCommandFile
        {
            get => _hasSaveCommandFile;
            set => this.RaiseAndSetIfChanged(ref _hasSaveCommandFile, value);
        }

        /// <summary>
        /// Each of these commands wraps a Task-returning method with ReactiveCommand.Create, so the
        /// command emits the Task itself as soon as the method starts. Callers must await the
        /// emitted task to get the outcome or its exception.
        /// </summary>
        public ReactiveCommand<Unit, Task<bool>> ApplyCommand { get; }
        public ReactiveCommand<Unit, Task<bool>> FetchCommand { get; }
        public ReactiveCommand<Unit, Task<bool>> FetchSettingsAtStartup { get; }
        public ReactiveCommand<Unit, Task<bool>> SaveCommandFileCommand { get; }
        public ReactiveCommand<Unit, Task<bool>> SavePrintLogInFileCommand { get; }
        public ReactiveCommand<Unit, Task<bool>> DeletePrintLogCommand { get; }
        public ReactiveCommand<Unit, Task<bool>> CheckPrintHeadStatusCommand { get; }
        public ReactiveCommand<Unit, Task<bool>> DeleteTemplateAndDatabaseCommand { get; }
        public ReactiveCommand<Unit, Task<bool>> TestPrintForLengthAdjustmentCommand { get; }
        public ReactiveCommand<Unit, Task<bool>> TestPrintForFullCutAdjustmentCommand { get; }
        public ReactiveCommand<Unit, Task<bool>> TestPrintForHalfCutAdjustmentCommand { get; }
        public ReactiveCommand<Unit, Task<bool>> PrintUnitSettingsCommand { get; }
        public ReactiveCommand<Unit, Task<bool>> FactoryResetCommand { get; }
        public ReactiveCommand<Unit, Task<bool>> FactoryResetNoNetworkCommand { get; }
        public ReactiveCommand<Unit, Task<bool>> ResetOnlyDeviceSettingsCommand { get; }
        public ReactiveCommand<Unit, Task<bool>> DumpModeCommand { get; }
        public ReactiveCommand<Unit, Task<List<KeyValuePair<string, Value>>>> CheckPrinterInfoCommand { get; }

        private ReactiveCommand<Unit, Unit> _exportCommand;
        private ReactiveCommand<Unit, Unit> _importCommand;
        private ReactiveCommand<Unit, Unit> _createTabsFromImportFile;
        private ReactiveCommand<Unit, Unit> _checkSettingCommand;
        private ReactiveCommand<Unit, Unit> _exitCommand;
        private ReactiveCommand<Unit, Unit> _aboutCommand;

        public ReactiveCommand<Unit, Unit> ExportCommand
        {
            get => _exportCommand;
            set => this.RaiseAndSetIfChanged(ref _exportCommand, value);
        }

        public ReactiveCommand<Unit, Unit> ImportCommand
        {
            get => _importCommand;
            set => this.RaiseAndSetIfChanged(ref _importCommand, value);
        }

        public ReactiveCommand<Unit, Unit> CreateTabsFromImportFile
        {
            get => _createTabsFromImportFile;
            set => this.RaiseAndSetIfChanged(ref _createTabsFromImportFile, value);
        }

        public ReactiveCommand<Unit, Unit> CheckSettingCommand
        {
            get => _checkSettingCommand;
            set => this.RaiseAndSetIfChanged(ref _checkSettingCommand, value);
        }

        public ReactiveCommand<Unit, Unit> ExitCommand
        {
            get => _exitCommand;
            set => this.RaiseAndSetIfChanged(ref _exitCommand, value);
        }

        public ReactiveCommand<Unit, Unit> AboutCommand
        {
            get => _aboutCommand;
            set => this.RaiseAndSetIfChanged(ref _aboutCommand, value);
        }

        #region setting
        /// <summary>
        /// Empty command whose execution only signals subscribers that no supported printer is
        /// left.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ExitWhenNoPrinter { get; }
        
        /// <summary>
        /// Brings Printers in line with the spooler: new supported printers are added, vanished
        /// ones are removed, and a replacement is selected if the selected printer vanished.
        /// </summary>
        public void UpdatePrinterList()
        {

            // Printers are matched by Name and IsAdminister. The same name with a different
            // administrator flag therefore counts as a different entry and is added alongside the
            // old one.
            var availablePrinters = _spoolerService.GetPrinters().Where(x => _modelDescriptionService.IsSuppotedPrinter(x)).ToList();
            availablePrinters.Except(Printers, new PrinterCompare())
                .ToList()
                .ForEach(x => Printers.Add(x));

            // The replacement selection is made among the printers still available, before the
            // vanished ones are removed. If nothing else is left, FirstOrDefault returns null,
            // which the setter ignores.
            foreach (var prt in Printers.Except(availablePrinters, new PrinterCompare()).ToList())
            {
                // The selected printer is matched by Name only, so the selection moves even when
                // only its IsAdminister entry vanished.
                if (prt.Name == SelectedPrinter.Name)
                {
                    SelectedPrinter = Printers.FirstOrDefault(p => p.Name != prt.Name && availablePrinters.Contains(p, new PrinterCompare()));
                }
            }

            // Removal happens after reselection, so a bound selection is never left pointing at a
            // removed item while a replacement exists.
            Printers.Except(availablePrinters, new PrinterCompare()).ToList().ForEach(x => Printers.Remove(x));

            if (Printers.Count == 0)
            {
                // Subscribing is what runs the command, and any subscribers of ExitWhenNoPrinter
                // are notified.
                ExitWhenNoPrinter.Execute().Subscribe();
            }
        }   
        #endregion

        /// <summary>
        /// Two printers are equal when both Name and IsAdminister match.
        /// </summary>
        private class PrinterCompare : IEqualityComparer<Printer>
        {
            public bool Equals(Printer x, Printer y)
            {
                return x.Name == y.Name && x.IsAdminister == y.IsAdminister;
            }
            public int GetHashCode(Printer obj)
            {
                // A constant hash puts every printer in the same bucket, so Except and Contains
                // decide membership by Equals alone.
                return 0;
            }
        }

        /// <summary>
        /// The order of steps matters. The default printer is selected first so that
        /// Functionalities exist. The tab streams are then merged, which builds the first tabs.
        /// Finally PreSelectedPrinter is set, which enables the device checks in the
        /// SelectedPrinter setter.
        /// </summary>
        public MainViewModel(IModelDescriptionService modelDescriptionService, ISpoolerService spoolerService, IDeviceCommunicationService deviceCommunicationService, string defaultPrinter, IModelInitializationService modelInitializationService, ICommonDescriptionService commonDescriptionService)
        {
            _modelDescriptionService = modelDescriptionService;
            _spoolerService = spoolerService;
            _deviceCommunicationService = deviceCommunicationService;
            _commonDescriptionService = commonDescriptionService;
            _modelInitializationService = modelInitializationService;

            // Only printers the model descriptions support are listed. An unsupported default
            // printer therefore leads to the exception below.
            Printers = new ObservableCollection<Printer>(_spoolerService.GetPrinters().Where(x => _modelDescriptionService.IsSuppotedPrinter(x)));

            var contains = false;
            foreach (var pr in Printers)
            {
                // If several printers share the default name, the last one in spooler order stays
                // selected.
                if (pr.Name == defaultPrinter)
                {
                    SelectedPrinter = pr;
                    contains = true;
                }
            }
            if (!contains)
            {
                // Thrown when the default printer is not a listed supported printer. No Tabs
                // property or command is set up in that case.
                throw new InstallPrinterException();
            }

            // A one-element list holding default(KeyValuePair), that is a null key and a null
            // value, so PrinterSettings is non-null before any fetch.
            PrinterSettings = new List<KeyValuePair<string, Value>> { default(KeyValuePair<string, Value>) };
            IsUpdateDisableChecks = UpdateCheck.AllDisable;

            // Three rebuild triggers. New PrinterSettings build tabs from device values and keep
            // the disable checks of the current tabs. A printer change builds them with Default.
            // Executing CreateTabsFromImportFile builds them with Yes, which skips reloading the
            // ini.
            var tabs = new[]
            {
                this.WhenAnyValue(x => x.PrinterSettings).Select(_=>CreateTabs(SelectedPrinter, PrinterSettings, IsUpdateDisableChecks, AggregateConfigurations.DisableCheck(Tabs))),
                this.WhenAnyValue(x => x.SelectedPrinter).Select(_=>CreateTabs (SelectedPrinter, UpdateCheck.Default)),
                this.WhenAnyObservable(x => x.CreateTabsFromImportFile).Select(_=>CreateTabs (SelectedPrinter, UpdateCheck.Yes)),

            };

            // Whichever stream fires last wins. WhenAnyValue emits the current value on
            // subscription, so the first tabs exist once this line subscribes.
            Observable.Merge(tabs).ToProperty(this, x => x.Tabs, out _tabs);

            // After a fetch (No) the user stays on the tab index they had; every other rebuild
            // returns to the first tab. SelectedTabIndex must stay below the new tab count for the
            // fetch case.
            this.WhenAnyValue(x => x.Tabs)
                .Where(x => x.Count > 0)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(x =>
                {
                    // Any mode other than No, for example a printer change or an import, selects
                    // the first tab.
                    if (IsUpdateDisableChecks != UpdateCheck.No)
                    {
                        SelectedTab = x[0];
                    }
                    else
                    {
                        SelectedTab = x[SelectedTabIndex];
                    }
                });
            // Reset after the subscription above has done its initial selection.
            SelectedTabIndex = 0;
            this.WhenAnyValue(x => x.SelectedTab)
                .Subscribe(x =>
                {
                    // Finds the new selection by DisplayNameID. If nothing matches, for example
                    // when x is null, the index keeps its previous value.
                    for (var i = 0; i < Tabs.Count; i++)
                    {
                        if (Tabs[i].DisplayNameID == x?.DisplayNameID)
                        {
                            SelectedTabIndex = i;
                        }
                    }
                });
            // From here on the SelectedPrinter setter performs the Lot6 device check on every
            // printer change.
            PreSelectedPrinter = SelectedPrinter;
            CommonDescription = commonDescriptionService.GetVersionDescription();

            // Sets HasSaveCommandFile for the default printer before any command is bound.
            UpdateApplyButtonItems();

            // Every lambda below reads SelectedPrinter and Tabs when the command executes, not
            // when it is created.
            FetchCommand = ReactiveCommand.Create(() => FetchPrinterSettings());
            FetchSettingsAtStartup = ReactiveCommand.Create(() => FetchPrinterSettingsAtStartUp());
            ApplyCommand = ReactiveCommand.Create(() => ApplyPrinterSettings());
            // A new FileDialogComponent is created for each execution.
            SaveCommandFileCommand = ReactiveCommand.Create(() => SaveSettingsInCommandFile(
                    _modelDescriptionService.FindModelDescription(SelectedPrinter).OutputName,
                    new FileDialogComponent(),
                    SelectedPrinter.DriverName,
                    Tabs));
            CheckPrintHeadStatusCommand = ReactiveCommand.Create(() => CheckPrintHeadStatus());
            FactoryResetCommand = ReactiveCommand.Create(() => FactoryReset());
            FactoryResetNoNetworkCommand = ReactiveCommand.Create(() => FactoryResetNoNetwork());
            ResetOnlyDeviceSettingsCommand = ReactiveCommand.Create(() => ResetDeviceSettings());
            DeletePrintLogCommand = ReactiveCommand.Create(() => DeletePrintLog());
            SavePrintLogInFileCommand = ReactiveCommand.Create(() => SavePrintLogInFile(
                    _modelDescriptionService.FindModelDescription(SelectedPrinter).OutputName,
                    new FileDialogComponent()));
            DeleteTemplateAndDatabaseCommand = ReactiveCommand.Create(() => DeleteTemplateAndDatabase());
            PrintUnitSettingsCommand = ReactiveCommand.Create(() => _deviceCommunicationService.PrintUnitSettingsAsync(
                SelectedPrinter,
                _modelDescriptionService.FindModelDescription(SelectedPrinter)));
            TestPrintForLengthAdjustmentCommand = ReactiveCommand.Create(() => _deviceCommunicationService.TestPrintForLengthAdjustmentAsync(
                SelectedPrinter,
                Tabs,
                _modelDescriptionService.FindModelDescription(SelectedPrinter)));
            TestPrintForFullCutAdjustmentCommand = ReactiveCommand.Create(() => _deviceCommunicationService.TestPrintForFullCutAdjustmentAsync(
                SelectedPrinter,
                Tabs,
                _modelDescriptionService.FindModelDescription(SelectedPrinter)));
            TestPrintForHalfCutAdjustmentCommand = ReactiveCommand.Create(() => _deviceCommunicationService.TestPrintForHalfCutAdjustmentAsync(
                SelectedPrinter,
                Tabs,
                _modelDescriptionService.FindModelDescription(SelectedPrinter)));
            // The Lot6 AutoPowerOff adjustment and the ini write of all settings happen only when
            // the export file was saved.
            ExportCommand = ReactiveCommand.Create(() => {
                if (Export(
                    _modelDescriptionService.FindModelDescription(SelectedPrinter).OutputName,
                    new FileDialogComponent(),
                    SelectedPrinter.DriverName,
                    Tabs))
                {
                    UpdateLot6ComboBoxSelected();
                    WriteIniFile(SelectedPrinter.DriverName, Tabs, true);
                }
            });
            ImportCommand = ReactiveCommand.Create(() => Import());
            // Captures the model description, the aggregated settings and the disable checks of
            // the current tabs for a settings check view to read.
            CheckSettingCommand = ReactiveCommand.Create(() =>
            {
                SelectedModelDescription = _modelDescriptionService.FindModelDescription(SelectedPrinter);
                CurrentSettings = AggregateConfigurations.KeyValuePair(Tabs);
                CurrentDisableCheck = AggregateConfigurations.DisableCheck(Tabs);
            });
            // Empty body: executing it only drives the third tab stream, which rebuilds the tabs
            // from the imported configuration.
            CreateTabsFromImportFile = ReactiveCommand.Create(() =>{});
            // Exit and About, like OptionSettings and ExitWhenNoPrinter below, have empty bodies
            // and serve as signals for their subscribers.
            ExitCommand = ReactiveCommand.Create(() => { });
            AboutCommand = ReactiveCommand.Create(() => { });
            OptionSettingsCommand = ReactiveCommand.Create(() => { });
            ExitWhenNoPrinter = ReactiveCommand.Create(() => { });
            // CheckPrinterInfoCommand emits the task of the info list, which is null when the
            // model has no CheckPrinterInfoOptions.
            DumpModeCommand = ReactiveCommand.Create(() => SwitchToDumpMode());
            CheckPrinterInfoCommand = ReactiveCommand.Create(() => CheckPrinterInfo());
        }
        #region Commands
        /// <summary>
        /// Backing field of OptionSettingsCommand, which has an empty body and only signals
        /// subscribers.
        /// </summary>
        private ReactiveCommand<Unit, Unit> _optionSettingsCommand;

        public ReactiveCommand<Unit, Unit> OptionSettingsCommand
        {
            get => _optionSettingsCommand;
            set => this.RaiseAndSetIfChanged(ref _optionSettingsCommand, value);
        }
        #endregion
        public List<KeyValuePair<string, Value>> _printerSettings;

        /// <summary>
        /// Assigning a list that is a different reference triggers a tab rebuild, using
        /// IsUpdateDisableChecks as its mode.
        /// </summary>
        public List<KeyValuePair<string, Value>> PrinterSettings
        {
            get => _printerSettings;
            set => this.RaiseAndSetIfChanged(ref _printerSettings, value);
        }

        /// <summary>
        /// Reads the current settings from the device and rebuilds the tabs from them. It returns
        /// false when the device returned no settings.
        /// </summary>
        public async Task<bool> FetchPrinterSettings()
        {
            // Set before assigning PrinterSettings, so the resulting rebuild keeps the tab index
            // and, on a null result, keeps the existing tabs.
            IsUpdateDisableChecks = UpdateCheck.No;
            // The Lot6 flag is refreshed first, so later AutoPowerOff adjustments use the flag of
            // the current device.
            SelectedInfo.IsLot6Model = await _deviceCommunicationService.CheckIsLot6Model(SelectedPrinter,
                        _modelDescriptionService.FindModelDescription(SelectedPrinter));
            // The assignment below raises a change and rebuilds the tabs even when the result is
            // null.
            PrinterSettings = await _deviceCommunicationService.FetchSettingsAsync(
                SelectedPrinter,
                Tabs,
                _modelDescriptionService.FindModelDescription(SelectedPrinter));

            if (PrinterSettings == null)
            {
                return false;
            }
            // This success dialog is also shown during a reset, before the reset's own success
            // dialog.
            new MessageDialogServiceHolder().GetService().ShowMessageDialogAsterisk("CurrentSettingsSucceeded");
            return true;
        }

        /// <summary>
        /// Startup fetch. It returns true when the device answered, otherwise it falls back to the
        /// saved ini values and still throws so the caller can tell the device was not reached.
        /// </summary>
        public async Task<bool> FetchPrinterSettingsAtStartUp()
        {
            try
            {
                // IsUpdateDisableChecks is not changed on this path, so right after construction
                // the rebuild runs with AllDisable.
                SelectedInfo.IsLot6Model = await _deviceCommunicationService.CheckIsLot6Model(SelectedPrinter,
                        _modelDescriptionService.FindModelDescription(SelectedPrinter));
                PrinterSettings = await _deviceCommunicationService.FetchSettingsAtStartUpAsync(
                    SelectedPrinter,
                    Tabs,
                    _modelDescriptionService.FindModelDescription(SelectedPrinter)
                );
            }
            catch (FetchSettingsException)
            {
                // A saved configuration that fails validation is reported separately from a
                // missing one.
                if (!_modelInitializationService.IsValidConfig(AppDataDirectory(), SelectedPrinter.DriverName))
                {
                    throw new InvalidIniFileExistException();
                }
                var modelInitialization = _modelInitializationService.FindModelInitialization(SelectedPrinter);
                List<KeyValuePair<string, Value>> printerSettings = new List<KeyValuePair<string, Value>>();
                // Only a saved configuration that has options can stand in for the device values.
                if (modelInitialization?.Settings != null && modelInitialization?.Settings?.Options != null)
                {
                    foreach (var _option in modelInitialization.Settings.Options)
                    {
                        KeyValuePair<string, Value> keyValuePair = new KeyValuePair<string, Value>(_option.Name, _option.Value);
                        printerSettings.Add(keyValuePair);
                    }
                    // Default mode for the fallback rebuild, so the tabs show the saved values
                    // while the exception below reports the I/O failure.
                    IsUpdateDisableChecks = UpdateCheck.Default;
                    PrinterSettings = printerSettings;
                    // Thrown after the tabs were rebuilt, so the UI already shows the saved values
                    // when the caller handles it.
                    throw new PrinterIOException();
                }
                else
                {
                    throw new NoSettingsDataException();
                }
            }
            if (PrinterSettings != null)
            {
                return true;
            }
            else
            {
                // A null result from the device is reported by exception, so this method never
                // returns false.
                throw new NoSettingsDataException();
            }
        }

        /// <summary>
        /// Saves the tab settings to the ini file and sends them to the device. It returns the
        /// device result and shows a success dialog only when that result is true.
        /// </summary>
        public async Task<bool> ApplyPrinterSettings()
        {
            // The ini file is written from the tabs before the AutoPowerOff adjustment below runs.
            // isAllSettings is false here, as when saving a command file.
            WriteIniFile(SelectedPrinter.DriverName, Tabs, false);
            // For Lot6 models this can change the AutoPowerOff combo box selection just before the
            // tabs are sent.
            UpdateLot6ComboBoxSelected();
            var ret = await _deviceCommunicationService.UpdateSettingsAsync(
                SelectedPrinter,
                Tabs,
                _modelDescriptionService.FindModelDescription(SelectedPrinter));
            if (ret)
            {
                new MessageDialogServiceHolder().GetService().ShowMessageDialogAsterisk("ApplySucceeded");
            }
            return ret;
        }

        /// <summary>
        /// Validates the aggregated settings, asks for a target path and writes a command file. It
        /// returns false on invalid settings or a cancelled dialog, otherwise the result of the
        /// device service.
        /// </summary>
        public async Task<bool> SaveSettingsInCommandFile(string outputName, IFileDialogService fileDialogService, string driverName, IEnumerable<IConfigurationAggregatable> aggregatables)
        {
            var configuration = AggregateConfigurations.KeyValuePair(aggregatables);

            // The settings summary is shown before validation, so the user sees it even when
            // validation then rejects the settings.
            FileDialogComponent.ShowInfoAboutSettings(configuration, System.Windows.Application.Current.MainWindow, FunctionName.SaveCommand);

            if (!IsValidSetting(configuration))
            {
                return false;
            }
            List<string> _fileType = new List<string>
            {
                "SaveCommandFile_CommandFiles",
                "SaveCommandFile_AllFiles"
            };
            var _modelDescription = _modelDescriptionService.FindModelDescription(SelectedPrinter);
            // Decides whether the dialog offers the .blf type and whether a .blf path gets the BLF
            // writer.
            bool isSupportBLF = IsSupportBLFFile(ref _modelDescription);
            AppendBLFFilter(isSupportBLF, ref _fileType);

            var path = fileDialogService.GetPathWithDialog(_fileType, outputName);
            // Null means the dialog was cancelled. Nothing is written, not even the ini file.
            if (path == null)
            {
                return false;
            }

            WriteIniFile(SelectedPrinter.DriverName, Tabs, false);
            // The extension check ignores case, so "SETTINGS.BLF" also uses the BLF writer. For
            // models without BLF support every path uses the plain writer.
            if (isSupportBLF && string.Equals(Path.GetExtension(path), ".blf", StringComparison.OrdinalIgnoreCase))
            {
                return await _deviceCommunicationService.SaveCommandFileBLFAsync(
                    SelectedPrinter,
                    Tabs,
                    _modelDescriptionService.FindModelDescription(SelectedPrinter),
                    path);
            }
            else
            {
                return await _deviceCommunicationService.SaveCommandFileAsync(
                    SelectedPrinter,
                    Tabs,
                    _modelDescriptionService.FindModelDescription(SelectedPrinter),
                    path);
            }
        }

        /// <summary>
        /// Returns true when the user cancels or the check succeeds, and false only when the device
        /// check fails.
        /// </summary>
        public async Task<bool> CheckPrintHeadStatus()
        {
            if (new MessageDialogServiceHolder().GetService().ShowMessageDialogOKCancel("ConfirmCheckPrintHeadStatus") == System.Windows.MessageBoxResult.OK)
            {
                if (await _deviceCommunicationService.CheckPrintHeadStatusAsync(
                        SelectedPrinter,
                        _modelDescriptionService.FindModelDescription(SelectedPrinter)))
                {
                    new MessageDialogServiceHolder().GetService().ShowMessageDialogAsterisk("SuccessCheckPrintHeadStatus");
                }
                else
                {
                    new MessageDialogServiceHolder().GetService().ShowMessageDialogError("FailCheckPrintHeadStatus");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Factory reset after a confirmation whose wording depends on whether the printer's port
        /// is Bluetooth. Non-Bluetooth printers then fetch their settings again.
        /// </summary>
        public async Task<bool> FactoryReset()
        {
            bool isBluetoothPort = WindowsSpoolerComponent.IsBluetoothPort(WindowsSpoolerComponent.GetPortName(SelectedPrinter.Name));
            // The port name is looked up through the spooler from the printer name each time the
            // command runs.
            if (isBluetoothPort)
            {
                if (new MessageDialogServiceHolder().GetService().ShowMessageDialogOKCancel("ConfirmFactoryResetForBluetooth") == System.Windows.MessageBoxResult.Cancel)
                {
                    return false;
                }
            }
            else
            {
                if (new MessageDialogServiceHolder().GetService().ShowMessageDialogOKCancel("ConfirmFactoryReset") == System.Windows.MessageBoxResult.Cancel)
                {
                    return false;
                }
            }

            if (!await _deviceCommunicationService.ResetFactoryDefaultAsync(SelectedPrinter, _modelDescriptionService.FindModelDescription(SelectedPrinter)))
            {
                return false;
            }
            // Bluetooth printers skip the re-fetch and get the generic command-success dialog.
            if (isBluetoothPort)
            {
                new MessageDialogServiceHolder().GetService().ShowMessageDialogAsterisk("SendFunctionCommandSuccess");
                return true;
            }
            else if (await FetchPrinterSettings())
            {
                new MessageDialogServiceHolder().GetService().ShowMessageDialogAsterisk("SuccessResetDeviceSettings");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same as FactoryReset without the Bluetooth branch: it always re-fetches the settings
        /// after a successful reset.
        /// </summary>
        public async Task<bool> FactoryResetNoNetwork()
        {
            if (new MessageDialogServiceHolder().GetService().ShowMessageDialogOKCancel("ConfirmFactoryResetNoNetwork") == System.Windows.MessageBoxResult.Cancel)
            {
                return false;
            }

            if (!await _deviceCommunicationService.ResetFactoryDefaultAsync(SelectedPrinter, _modelDescriptionService.FindModelDescription(SelectedPrinter)))
            {
                return false;
            }

            if (await FetchPrinterSettings())
            {
                new MessageDialogServiceHolder().GetService().ShowMessageDialogAsterisk("SuccessResetDeviceSettings");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirrors FactoryReset but sends the device-settings reset. It has the same Bluetooth
        /// confirmation and the same re-fetch rule.
        /// </summary>
        public async Task<bool> ResetDeviceSettings()
        {
            bool isBluetoothPort = WindowsSpoolerComponent.IsBluetoothPort(WindowsSpoolerComponent.GetPortName(SelectedPrinter.Name));
            if (isBluetoothPort)
            {
                if (new MessageDialogServiceHolder().GetService().ShowMessageDialogOKCancel("ConfirmResetDeviceSettingsForBluetooth") == System.Windows.MessageBoxResult.Cancel)
                {
                    return false;
                }
            }
            else
            {
                if (new MessageDialogServiceHolder().GetService().ShowMessageDialogOKCancel("ConfirmResetDeviceSettings") == System.Windows.MessageBoxResult.Cancel)
                {
                    return false;
                }
            }

            if (!await _deviceCommunicationService.ResetDeviceSettingsAsync(SelectedPrinter, _modelDescriptionService.FindModelDescription(SelectedPrinter)))
            {
                return false;
            }
            if (isBluetoothPort)
            {
                new MessageDialogServiceHolder().GetService().ShowMessageDialogAsterisk("SendFunctionCommandSuccess");
                return true;
            }
            else if (await FetchPrinterSettings())
            {
                new MessageDialogServiceHolder().GetService().ShowMessageDialogAsterisk("SuccessResetDeviceSettings");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the user cancels. It returns false only after a confirmed deletion
        /// that the device reports as failed.
        /// </summary>
        public async Task<bool> DeleteTemplateAndDatabase()
        {
            if (new MessageDialogServiceHolder().GetService().ShowMessageDialogOKCancel("ConfirmDeleteTemplateAndDatabase") == System.Windows.MessageBoxResult.OK)
            {
                if (await _deviceCommunicationService.DeleteTemplateAndDatabaseAsync(
                        SelectedPrinter,
                        _modelDescriptionService.FindModelDescription(SelectedPrinter)))
                {
                    new MessageDialogServiceHolder().GetService().ShowMessageDialogAsterisk("SuccessDeleteTemplateAndDatabase");
                }
                else
                {
                    new MessageDialogServiceHolder().GetService().ShowMessageDialogError("SendFunctionCommandError");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same shape as DeleteTemplateAndDatabase: a cancel returns true, and a device failure
        /// shows the send error and returns false.
        /// </summary>
        public async Task<bool> DeletePrintLog()
        {
            if (new MessageDialogServiceHolder().GetService().ShowMessageDialogOKCancel("ConfirmDeletePrintLog") == System.Windows.MessageBoxResult.OK)
            {
                if (await _deviceCommunicationService.DeletePrintLogAsync(
                        SelectedPrinter,
                        _modelDescriptionService.FindModelDescription(SelectedPrinter)))
                {
                    new MessageDialogServiceHolder().GetService().ShowMessageDialogAsterisk("SuccessDeletePrintLog");
                }
                else
                {
                    new MessageDialogServiceHolder().GetService().ShowMessageDialogError("SendFunctionCommandError");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Asks for a CSV path and lets the device service write the print log there. A cancelled
        /// dialog returns false.
        /// </summary>
        public async Task<bool> SavePrintLogInFile(string outputName, IFileDialogService fileDialogService)
        {
            var filters = new List<string>
            {
                "SavePrintLog_CSVFiles",
                "SavePrintLog_AllFiles",
            };
            var path = fileDialogService.GetPathWithDialog(filters, outputName);
            if (path == null)
            {
                return false;
            }

            // The success dialog depends on the fetch result, but any run that got a path returns
            // true, whatever the fetch reported.
            if (await _deviceCommunicationService.FetchPrintLogAsync(
                SelectedPrinter,
                path,
                _modelDescriptionService.FindModelDescription(SelectedPrinter)))
            {
                new MessageDialogServiceHolder().GetService().ShowMessageDialogAsterisk("SaveFileIsCompleted");
            }
            return true;
        }

        /// <summary>
        /// Shows a modal confirmation owned by the main window. Only a true dialog result sends the
        /// dump-mode command.
        /// </summary>
        public async Task<bool> SwitchToDumpMode()
        {
            var vm = new SwitchToDumpModeViewModel();
            var dialog = new SwitchToDumpModeView
            {
                ViewModel = vm,
                DataContext = vm,
                Owner = System.Windows.Application.Current.MainWindow
            };

            var result = dialog.ShowDialog();

            // ShowDialog gives a nullable bool, so both false and null count as declined and
            // return true without contacting the device.
            if (result != true)
            {
                return true;
            }

            return await _deviceCommunicationService.SwitchToDumpMode(
                SelectedPrinter,
                _modelDescriptionService.FindModelDescription(SelectedPrinter));
        }
        /// <summary>
        /// Reads the printer information items listed by the model's second functionality. It
        /// returns null when that functionality has no CheckPrinterInfoOptions.
        /// </summary>
        public async Task<List<KeyValuePair<string, Value>>> CheckPrinterInfo()
        {
            List<KeyValuePair<string, Value>> ret = null;
            // Expects Functionalities to hold at least two entries for the selected model.
            var checkPrinterInfoOptions = Functionalities[1].CheckPrinterInfoOptions;
            if (checkPrinterInfoOptions != null)
            {
                ret =  await _deviceCommunicationService.CheckPrinterInfo(SelectedPrinter, checkPrinterInfoOptions, _modelDescriptionService.FindModelDescription(SelectedPrinter));
            }
            
            return ret;
        }
        /// <summary>
        /// Writes all tab settings and their disable checks to a file chosen by the user. It
        /// returns the dialog's save result, or false when no tab is enabled.
        /// </summary>
        public bool Export(string outputName, IFileDialogService fileDialogService, string driverName, IEnumerable<IConfigurationAggregatable> aggregatables)
        {
            List<string> _fileType = new List<string>
            {
                "Export_ConfigFiles",
                "Export_AllFiles"
            };

            // true asks for all settings, the same flag WriteIniFile receives from ExportCommand.
            var configuration = AggregateConfigurations.KeyValuePair(aggregatables, true);
            var disableCheck = AggregateConfigurations.DisableCheck(aggregatables);

            // Export validation only blocks the case of no enabled tab. Any other validation
            // exception is swallowed and the export proceeds.
            if (!IsValidSettingForExport(configuration))
            {
                return false;
            }

            return fileDialogService.SaveFileWithDialog(_fileType, outputName, driverName, disableCheck, configuration);
        }

        /// <summary>
        /// Loads a settings file chosen by the user into the model initialization service, then
        /// triggers a rebuild that uses it.
        /// </summary>
        void Import()
        {
            FileDialogComponent fileDialogComponent =　new FileDialogComponent();
            List<string> _fileType = new List<string>
            {
                "Import_ConfigFiles",
                "Import_AllFiles"
            };
            string path = fileDialogComponent.PickFileWithDialog(_fileType);

            // A cancelled dialog may yield null or an empty string. Both end the import without
            // touching the tabs.
            if (path == null || path == "")
            {
                return;
            }

            try {
                _modelInitializationService.ImportFile(path, SelectedPrinter.DriverName);
                // Yes mode skips LoadConfig in CreateTabs, so the rebuild uses what ImportFile
                // left in the service instead of rereading the app data folder.
                CreateTabsFromImportFile.Execute().Subscribe();
            }
            catch (InvalidImportFileException)
            {
                // A rejected file leaves the current tabs and the service's configuration in place
                // as far as this method goes, and only shows an error.
                new MessageDialogServiceHolder().GetService().ShowMessageDialogError("InvalidImportFile");
            }
            catch (WrongImportFileException)
            {
                new MessageDialogServiceHolder().GetService().ShowMessageDialogError("WrongImportFile");
            }
        }

        /// <summary>
        /// Aggregates the settings and disable checks of the given tabs and stores them for
        /// driverName in AppDataDirectory(). isAllSettings is true for export and false for apply
        /// and for saving a command file.
        /// </summary>
        public bool WriteIniFile(string driverName, IEnumerable<IConfigurationAggregatable> aggregatables, bool isAllSettings)
        {
            var configuration = AggregateConfigurations.KeyValuePair(aggregatables, isAllSettings);
            var disableChecks = AggregateConfigurations.DisableCheck(aggregatables);
            return _modelInitializationService.WriteConfig(driverName, disableChecks, configuration, AppDataDirectory());
        }

        /// <summary>
        /// Run at every tab build so the save-command-file option follows the selected model.
        /// </summary>
        private void UpdateApplyButtonItems()
        {
            HasSaveCommandFile = Functionalities[0].Options.Contains("SaveCommandFile");
        }

        /// <summary>
        /// Builds tabs from device settings, passing on the disable checks captured from the old
        /// tabs. The management tab is included only for administrator printers.
        /// </summary>
        public IList<TabViewModel> CreateTabs(Printer printer, List<KeyValuePair<string, Value>> printerSettings, UpdateCheck isUpdateDisableChecks, IEnumerable<KeyValuePair<string, bool>> disableChecks)
        {
            UpdateApplyButtonItems();
            var md = _modelDescriptionService.FindModelDescription(printer);

            // A failed fetch, with null settings in No mode, keeps the current tabs so the user's
            // edits stay visible.
            if (printerSettings == null && IsUpdateDisableChecks == UpdateCheck.No)
            {
                return Tabs;
            }

            return md.Layout.Tabs
                    .Where(tab => tab.Name != "ManagementTab" || printer.IsAdminister)
                    .Select(tab => new TabViewModel().From(tab, md.Capabilities, md.Resolution, printerSettings, isUpdateDisableChecks, disableChecks))
                    .ToList();
        }
        /// <summary>
        /// Rebuilds tabs from the saved or imported configuration after a printer change or an
        /// import.
        /// </summary>
        private IList<TabViewModel> CreateTabs(Printer printer, UpdateCheck updateChecks)
        {
            // Same driver and administrator flag in Default mode means only the print queue
            // changed. The current tabs and the user's edits are kept and only PreSelectedPrinter
            // is updated.
            if (SelectedPrinter.DriverName == PreSelectedPrinter?.DriverName && SelectedPrinter.IsAdminister == PreSelectedPrinter.IsAdminister && updateChecks == UpdateCheck.Default)
            {
                PreSelectedPrinter = SelectedPrinter;
                return Tabs;
            }

            {
                UpdateApplyButtonItems();
                if (updateChecks != UpdateCheck.Yes)
                {
                    // Every mode except Yes rereads the ini from disk. Yes keeps the configuration
                    // that Import just loaded into the service.
                    _modelInitializationService.LoadConfig(AppDataDirectory());
                }
                PreSelectedPrinter = SelectedPrinter;
                // Without a saved entry for this printer, an empty ModelInitialization with null
                // name, disable checks and settings is used.
                var mi = _modelInitializationService.FindModelInitialization(printer) ?? new ModelInitialization()
                {
                    Name = null,
                    DisableChecks = null,
                    Settings = null
                };
                var md = _modelDescriptionService.FindModelDescription(printer);

                // The old Tabs are passed to each new TabViewModel together with the mode.
                return md.Layout.Tabs
                    .Where(tab => tab.Name != "ManagementTab" || printer.IsAdminister)
                    .Select(tab => new TabViewModel().From(tab, md.Capabilities, md.Resolution, mi, updateChecks, Tabs))
                    .ToList();
            }
        }


        /// <summary>
        /// Validates the aggregated settings, shows the matching error or warning dialog and
        /// returns false on any handled failure.
        /// </summary>
        private static bool IsValidSetting(IEnumerable<KeyValuePair<string, Value>> configuration)
        {
            var result = true;
            try
            {
                AggregateConfigurations.Validate(configuration);
            }
            catch (NoTabsAreEnabledException)
            {
                new MessageDialogServiceHolder().GetService().ShowMessageDialogError("NoTabsAreEnabled");
                result = false;
            }
            catch (InvalidPasswordException)
            {
                new MessageDialogServiceHolder().GetService().ShowMessageDialogError("InvalidPasswordError");
                result = false;
            }
            catch (ReadKeyFileException e)
            {
                // The exception message chooses the dialog. Size-over cases show a warning with
                // the size limit of the matching key file. A message not listed here leaves the
                // result true.
                if (e.Message == "FeedKeyFunction_Empty")
                {
                    new MessageDialogServiceHolder().GetService().ShowMessageDialogError("FileIsnotSelectedMessage_FeedKeyFunction");
                    result = false;
                }
                else if (e.Message == "FeedKeyFunction_CannotRead")
                {
                    new MessageDialogServiceHolder().GetService().ShowMessageDialogError("FileOpenFailedMessage_FeedKeyFunction");
                    result = false;
                }
                else if (e.Message == "FeedKeyFunction_SizeOver")
                {
                    new MessageDialogServiceHolder().GetService().ShowMessageDialogWarning("FileSizeOverMessage_FeedKeyFunction", Constants.MaxFeedKeyFileSize);
                    result = false;
                }
                else if (e.Message == "FunctionKeyFunction_Empty")
                {
                    new MessageDialogServiceHolder().GetService().ShowMessageDialogError("FileIsnotSelectedMessage_FunctionKeyFunction");
                    result = false;
                }
                else if (e.Message == "FunctionKeyFunction_CannotRead")
                {
                    new MessageDialogServiceHolder().GetService().ShowMessageDialogError("FileOpenFailedMessage_FunctionKeyFunction");
                    result = false;
                }
                else if (e.Message == "FunctionKeyFunction_SizeOver")
                {
                    new MessageDialogServiceHolder().GetService().ShowMessageDialogWarning("FileSizeOverMessage_FunctionKeyFunction", Constants.MaxFunctionKeyFileSize);
                    result = false;
                }
                else if (e.Message == "MenuKeyFunction_Empty")
                {
                    new MessageDialogServiceHolder().GetService().ShowMessageDialogError("FileIsnotSelectedMessage_MenuKeyFunction");
                    result = false;
                }
                else if (e.Message == "MenuKeyFunction_CannotRead")
                {
                    new MessageDialogServiceHolder().GetService().ShowMessageDialogError("FileOpenFailedMessage_MenuKeyFunction");
                    result = false;
                }
                else if (e.Message == "MenuKeyFunction_SizeOver")
                {
                    new MessageDialogServiceHolder().GetService().ShowMessageDialogWarning("FileSizeOverMessage_MenuKeyFunction", Constants.MaxMenuKeyFileSize);
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Lighter validation for export. Only the missing-enabled-tab case fails, and every other
        /// exception is ignored.
        /// </summary>
        private static bool IsValidSettingForExport(IEnumerable<KeyValuePair<string, Value>> configuration)
        {
            var result = true;
            try
            {
                AggregateConfigurations.Validate(configuration);
            }
            catch (NoTabsAreEnabledException)
            {
                new MessageDialogServiceHolder().GetService().ShowMessageDialogError("NoTabsAreEnabled");
                result = false;
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Per-user roaming application data folder, the one of InitialSettings.yml, holding the ini configuration that is written,
        /// validated, loaded and imported.
        /// </summary>
        internal static string AppDataDirectory() => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ID.AppDataDirectory);

        /// <summary>
        /// True only for series code '5' with one of the listed model codes. The ref parameter is
        /// only read.
        /// </summary>
        private static bool IsSupportBLFFile(ref ModelDescription pModelDescription)
        {
            if ('5' == pModelDescription.SeriesCode)
            {
                var Series5_Models = new char[]
                {
                Convert.ToChar(ModelCode.Code_T),
                Convert.ToChar(ModelCode.Code_U),
                Convert.ToChar(ModelCode.Code_V),
                Convert.ToChar(ModelCode.Code_W),
                Convert.ToChar(ModelCode.Code_X),
                Convert.ToChar(ModelCode.Code_Y),
                Convert.ToChar(ModelCode.Code_Z),
                Convert.ToChar(ModelCode.Code_a),
                Convert.ToChar(ModelCode.Code_b),
                Convert.ToChar(ModelCode.Code_c),
                Convert.ToChar(ModelCode.Code_d),
                Convert.ToChar(ModelCode.Code_e),
                Convert.ToChar(ModelCode.Code_f),
                Convert.ToChar(ModelCode.Code_g),
                Convert.ToChar(ModelCode.Code_h),
                Convert.ToChar(ModelCode.Code_i)
                };
                var chrModelCode = pModelDescription.ModelCode;
                var chrFoundCode = Array.Find(Series5_Models, pModelCode => pModelCode == chrModelCode);
                // Array.Find returns default(char), '\0', when nothing matches, so this test means
                // a listed code was found.
                if (chrFoundCode != '\0')
                {
                    return true;
                }
            }
            return false;
        }

        private static void AppendBLFFilter(bool pIsSupportBLFFile, ref List<string> pListFileType)
        {
            // Insert the command file (*.blf) filter just before "All Files"
            if (pIsSupportBLFFile)
            {
                // With the two-entry list of SaveSettingsInCommandFile, insertion at index 1 gives
                // command files, BLF files, all files.
                pListFileType.Insert(pListFileType.Count - 1, "SaveCommandFile_BlfFiles");
            }
        }

        // Lot6AutoPowerOff : If all settings are changed in the GUI, AutoPowerOff is always sent.
        // To avoid this, firmware related issue, we need to control what is sent in the command file with regard to "AutoPowerOff".
        private void UpdateLot6ComboBoxSelected()
        {
            // Runs only for Lot6 models that have an AutoPowerOff setting. In the AutoPowerOff
            // combo box of the PowerSettings group on BasicTab, any selection whose name is not
            // "10" is replaced by the option named "20" when that option exists.
            var configurations = AggregateConfigurations.KeyValuePair(Tabs, true);
            if (!SelectedInfo.IsLot6Model ||
                configurations != null && configurations.Count() == 0)
            {
                return;
            }
            var autoPowerOffSetting = configurations.FirstOrDefault(item => item.Key == "AutoPowerOff");
            if (autoPowerOffSetting.Key == null ||
                autoPowerOffSetting.Value == null)
            {
                return;
            }
            // Expects a tab whose DisplayNameID is "BasicTab".
            var basicTabPanels = Tabs.FirstOrDefault(t => t.DisplayNameID == "BasicTab").Children;
            foreach (var child in basicTabPanels)
            {
                if (!(child is GroupBoxPanelViewModel groupboxViewModel) ||
                    groupboxViewModel.DisplayNameID != "PowerSettings")
                {
                    continue;
                }
                foreach (var childOfGroupBox in groupboxViewModel.Children)
                {
                    if (!(childOfGroupBox is ComboBoxPanelViewModel comboBoxViewModel) ||
                        comboBoxViewModel.Name != "AutoPowerOff")
                    {
                        continue;
                    }
                    
                    // A selection named "10" is left unchanged and the search continues. Any other
                    // name, for example "30", becomes "20", and the method stops after the first
                    // such combo box.
                    if(comboBoxViewModel.SelectedOption.Name != ("10"))
                    {
                        ComboBoxItemViewModel comboBoxI = comboBoxViewModel
                            .Options
                            .FirstOrDefault(opt => opt.Name == "20");
                        if (comboBoxI != null)
                        {
                            comboBoxViewModel.SelectedOption = comboBoxI;
                        }
                        return;
                    }
                }
            }
        }
        // Lot6AutoPowerOff : If all settings are changed in the GUI, AutoPowerOff is always sent.
        // To avoid this, firmware related issue, we need to control what is sent in the command file with regard to "AutoPowerOff".
        private void UpdateLot6ComboBoxItem()
        {
            // Refills the AutoPowerOff combo box of the BasicTab PowerSettings group with every
            // option of the model's AutoPowerOff feature when it holds fewer options. The
            // selection is kept by matching option names.
            var modelDescription = _modelDescriptionService.FindModelDescription(SelectedPrinter);
            Feature AutoPowerOffSetting =  modelDescription.Capabilities.Features.FirstOrDefault(x=>x.Name=="AutoPowerOff");
            if(AutoPowerOffSetting == null)
            {
                return;
            }
            // Option view models are named from the feature name, an underscore and the option,
            // and carry the option itself as the second argument.
            List<ComboBoxItemViewModel> options = AutoPowerOffSetting.Options
                    .Select(op => new ComboBoxItemViewModel(AutoPowerOffSetting.Name + "_" + op, op))
                    .ToList();
            var basicTabPanels = Tabs.FirstOrDefault(t => t.DisplayNameID == "BasicTab").Children;
            foreach (var child in basicTabPanels)
            {
                if (!(child is GroupBoxPanelViewModel groupboxViewModel) ||
                    groupboxViewModel.DisplayNameID != "PowerSettings")
                {
                    continue;
                }
                foreach (var childOfGroupBox in groupboxViewModel.Children)
                {
                    if (!(childOfGroupBox is ComboBoxPanelViewModel comboBoxViewModel) ||
                        comboBoxViewModel.Name != "AutoPowerOff")
                    {
                        continue;
                    }
                    // Only a shorter list is replaced. A list of equal or greater length is left
                    // as it is, and the method stops at the first AutoPowerOff combo box.
                    if(comboBoxViewModel.Options.Count() < options.Count())
                    {
                        // If the old selection's name is not among the new options, the selection
                        // becomes null.
                        var selectedOption = options.FirstOrDefault(opt => opt.Name == comboBoxViewModel.SelectedOption.Name);
                        comboBoxViewModel.Options.Clear();
                        foreach (var op in options)
                        {
                            comboBoxViewModel.Options.Add(op);
                        }
                        comboBoxViewModel.SelectedOption = selectedOption;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Mode passed to tab building and used for tab selection. Yes is used for import rebuilds,
        /// which skip reloading the ini. No is used for fetches, which keep the tab index and keep
        /// the tabs on a null result. Default is used for printer changes and the startup fallback.
        /// AllDisable is the value set at construction.
        /// </summary>
        public enum UpdateCheck
        {
            Yes = 0,
            No = 1,
            Default = 2,
            AllDisable = 3,
        }
    }
}
