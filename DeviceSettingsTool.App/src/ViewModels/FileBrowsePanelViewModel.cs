/*
 * Backs a settings panel that pairs a drop-down of options with a file path, where the path only
 * counts while the option named in the capability dependency is selected. From builds the panel
 * from the capability data and the saved settings. The SelectedOption setter switches IsEnabled
 * and hides or restores the path through CurrentPath. FileCommand fills FilePath from a file
 * dialog. AggregateConfigurations then reports the chosen option, and also the path while the
 * panel is enabled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using DeviceSettingsTool.App.Models.Configurations.Capability;
using DeviceSettingsTool.App.Models.Configurations.UI;
using DeviceSettingsTool.Command;
using DeviceSettingsTool.App.ViewModels.Services;
using ReactiveUI;

namespace DeviceSettingsTool.App.ViewModels
{
    public class FileBrowsePanelViewModel : PanelViewModelBase
    {
        public FileBrowsePanelViewModel() : this("Default display id", "Default name", null, null, null, null, null, null) 
        { }
        public FileBrowsePanelViewModel(
            string displayNameID,
            string name,
            IEnumerable<ComboBoxItemViewModel> comboBoxOptions,
            ComboBoxItemViewModel defaultComboBoxOption,
            IEnumerable<string> fileTypeOptions,
            ComboBoxItemViewModel dependOption,
            IFileDialogService fileDialogService,
            string filePath)
        {
            DisplayNameID = displayNameID;
            Name = name;

            ComboBoxOptions = new ReactiveList<ComboBoxItemViewModel>(comboBoxOptions);
            FileTypeOptions = new ReactiveList<string>(fileTypeOptions);
            // Assigning SelectedOption runs its setter before DependOption is set, so the branch
            // below, not the setter, decides the starting IsEnabled and FilePath.
            SelectedOption = defaultComboBoxOption;
            DependOption = dependOption;
            _fileDialogService = fileDialogService;

            IsEnabled = SelectedOption == DependOption;
            FilePath = filePath;

            // When the starting option is not the dependency option, the saved path is kept in
            // CurrentPath and shown empty, so selecting the dependency option later brings it
            // back.
            if (SelectedOption == DependOption)
            {
                IsEnabled = true;
                FilePath = filePath;

            }
            else
            {
                IsEnabled = false;
                FilePath = "";
                CurrentPath = filePath;
            }
            // An empty or null dialog result leaves the previous FilePath untouched, so cancelling
            // the dialog keeps the current path.
            FileCommand = ReactiveCommand.Create(() =>
            {
                var result = _fileDialogService.PickFileWithDialog(FileTypeOptions);
                if (result != null && result != "")
                {
                    FilePath = result;
                }
            });

        }

        public string DisplayNameID { get; }

        public string Name { get; }

        private IFileDialogService _fileDialogService;

        public string _filePath;
        public string FilePath
        {
            get { return _filePath; }
            set { this.RaiseAndSetIfChanged(ref _filePath, value); }
        }
        /// <summary>
        /// Holds the path while the panel is disabled, so it can be restored when the dependency
        /// option is chosen again.
        /// </summary>
        public string CurrentPath;
        public IReadOnlyList<ComboBoxItemViewModel> ComboBoxOptions { get; }

        public IReadOnlyList<string> FileTypeOptions { get; }

        private ComboBoxItemViewModel _selectedOption;

        /// <summary>
        /// The enable logic runs on every assignment, even when the value is unchanged. For
        /// example, with FilePath "a.bmp", picking another option sets CurrentPath to "a.bmp" and
        /// FilePath to "". Picking the dependency option again restores "a.bmp".
        /// </summary>
        public ComboBoxItemViewModel SelectedOption
        {
            get { return _selectedOption; }
            set
            {
                this.RaiseAndSetIfChanged(ref _selectedOption, value);
                if (SelectedOption == DependOption)
                {
                    IsEnabled = true;
                    FilePath = CurrentPath;

                }
                else
                {
                    IsEnabled = false;
                    // An empty path is not stashed, so an earlier CurrentPath survives switching
                    // away twice in a row.
                    if(FilePath != "")
                    {
                        CurrentPath = FilePath;
                        FilePath = "";
                    }
                }
            }
        }

        public ComboBoxItemViewModel DependOption { get; }

        private bool _isEnabled;
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                this.RaiseAndSetIfChanged(ref _isEnabled, value);
            }
        }

        /// <summary>
        /// Reports the option under Name and, only while enabled, the path under Name +
        /// "_FilePath". A panel named "Logo" therefore yields "Logo" and "Logo_FilePath", or just
        /// "Logo".
        /// </summary>
        public override IEnumerable<KeyValuePair<string, Value>> AggregateConfigurations(bool isAllSettings = false)
        {
            if(IsEnabled)
            {
                return new List<KeyValuePair<string, Value>> {
                    new KeyValuePair<string, Value>(Name, SelectedOption.Name),
                    new KeyValuePair<string, Value>(Name + "_FilePath", FilePath)
                     };
            }
            else
            {
                return new List<KeyValuePair<string, Value>> {
                    new KeyValuePair<string, Value>(Name, SelectedOption.Name),
                };
            }
                
        }

        private ReactiveCommand<Unit, Unit> _fileCommand;
        public ReactiveCommand<Unit, Unit> FileCommand
        {
            get { return _fileCommand; }
            set { this.RaiseAndSetIfChanged(ref _fileCommand, value); }
        }
        /// <summary>
        /// Returns null unless capabilities hold a feature, a file type entry and a dependency,
        /// each matching the panel name. A panel without all three is not built.
        /// </summary>
        public static FileBrowsePanelViewModel From(Panel panel, Capabilities capabilities,IFileDialogService fileDialogService, List<KeyValuePair<string, Value>> printerSettings)
        {
            var name = panel.Name;
            var comboBoxFeature = capabilities.Features.FirstOrDefault(x => x.Name == name);
            if (comboBoxFeature == null) { return null; }
            // Each option gets a view model built from "<feature>_<option>" and the raw option
            // text.
            var comboBoxOptions = comboBoxFeature.Options.Select(op => new ComboBoxItemViewModel(comboBoxFeature.Name +
                "_" + op, op)).ToList();
            var filePath = "";
            ComboBoxItemViewModel defaultComboBoxOption = null;
            if (printerSettings != null)
            {
                // Saved settings are scanned to the end, so a later entry with the same key
                // overrides an earlier one. A null path value is ignored and keeps the path empty.
                foreach (var setting in printerSettings)
                {
                    if (setting.Key == name)
                    {
                        defaultComboBoxOption = comboBoxOptions.Find(opt => opt.Name == setting.Value);
                    }
                    if(setting.Key == (name + "_FilePath"))
                    {
                        if (!setting.Value.IsNull())
                        {
                            filePath = setting.Value.ToString();
                        }
                    }
                }
            }

            
            // When no saved value matches an option, the feature's declared default option is used
            // instead.
            if (defaultComboBoxOption == null)
            {
                defaultComboBoxOption = comboBoxOptions.Find(opt => opt.Name == comboBoxFeature.Default);
            }
            var fileTypeFeature = capabilities.FileTypes.Where(x => x.Name == name).FirstOrDefault();
            if (fileTypeFeature == null) { return null; }
            List<string> fileTypeOptions = new List<string>();
            foreach (var op in fileTypeFeature.Options)
            {
                // File type entries are prefixed with the feature name, e.g. feature "Logo" with
                // option "bmp" gives "Logo_bmp".
                fileTypeOptions.Add(fileTypeFeature.Name + "_" + op);
            }
            var dependency = capabilities?.Dependencies?.Where(x => x.Name == name).FirstOrDefault();
            if (dependency == null) { return null; }
            // The dependency option is looked up in the same list as the selectable options, so
            // both refer to items of that list.
            var dependOption = comboBoxOptions.Find(opt => opt.Name == dependency.DependsOn.Option);

            return new FileBrowsePanelViewModel(name, name, comboBoxOptions, defaultComboBoxOption, fileTypeOptions, dependOption, fileDialogService, filePath);
        }
    }
}
