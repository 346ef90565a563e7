/*
 * Backs the screen that confirms manufacturing information. It turns a list of name/value pairs
 * into a bindable list of Setting rows, one row per pair in input order, and exposes an OK command
 * for the view to bind to.
 */
using DeviceSettingsTool.Command;
using ReactiveUI;
using System.Collections.Generic;
using System.Reactive;

namespace DeviceSettingsTool.App.ViewModels
{

    /// <summary>
    /// 製造情報確認画面のビューモデル
    /// </summary>
    public class CheckPrinterInfoViewModel : ReactiveObject
    {
        /// <summary>
        /// One display row holding a setting name and its value already converted to text.
        /// </summary>
        public class Setting
        {
            public string Name { get; set; }

            public string Value { get; set; }
        }

        List<Setting> _settings;

        public List<Setting> Settings
        {
            get { return _settings; }
            set { this.RaiseAndSetIfChanged(ref _settings, value); }
        }

        ReactiveCommand<Unit, Unit> _okCommand;

        public ReactiveCommand<Unit, Unit> OKCommand
        {
            get { return _okCommand; }
            set { this.RaiseAndSetIfChanged(ref _okCommand, value); }
        }

        public CheckPrinterInfoViewModel() : this(null) { }

        /// <summary>
        /// A null list leaves Settings empty instead of failing, which is what the parameterless
        /// constructor relies on.
        /// </summary>
        public CheckPrinterInfoViewModel(List<KeyValuePair<string, Value>> pLstPrinterInfo)
        {
            Settings = new List<Setting>();
            if (pLstPrinterInfo != null)
            {
                foreach (var item in pLstPrinterInfo)
                {
                    // The key is used as the name unchanged, and the value is stored as the text
                    // returned by AsString.
                    Settings.Add(new Setting { Name = item.Key, Value = item.Value.AsString() });
                }
            }

            // The command's body does nothing, so running it only produces the command's own
            // execution notifications for any subscribers.
            OKCommand = ReactiveCommand.Create(() => { });
        }
    }
}
