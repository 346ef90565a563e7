/*
 * A view model for one checkbox entry: a display-name ID paired with a checked state that notifies
 * bindings when it changes. AggregateConfigurations and From convert between the view model and a
 * plain key/value pair, so a list of pairs can be turned into panels and read back after editing.
 */
using ReactiveUI;
using System.Collections.Generic;

namespace DeviceSettingsTool.App.ViewModels
{

    /// <summary>
    /// チェックボックス付きのパネルビューモデル
    /// </summary>
    public class CheckBoxPanelViewModel : ReactiveObject
    {
        public string DisplayNameID { get; }

        private bool _isChecked;

        /// <summary>
        /// Uses a placeholder ID and an unchecked state, so the view model can be built without
        /// arguments.
        /// </summary>
        public CheckBoxPanelViewModel() : this("Default display id", false)
        {
        }

        public CheckBoxPanelViewModel(string displayNameID, bool isChecked)
        {
            DisplayNameID = displayNameID;
            // Goes through the property rather than the field, so the value is stored by the same
            // notifying setter used at run time.
            IsChecked = isChecked;
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set { this.RaiseAndSetIfChanged(ref _isChecked, value); }
        }

        /// <summary>
        /// Returns the current state as a pair: for example, ID "X" that is checked gives ("X",
        /// true). This is the reverse of From.
        /// </summary>
        public KeyValuePair<string, bool> AggregateConfigurations()
        {
            return new KeyValuePair<string, bool>(DisplayNameID, IsChecked);
        }


        /// <summary>
        /// Reverses AggregateConfigurations: the pair's key becomes DisplayNameID and its value
        /// becomes IsChecked.
        /// </summary>
        public static CheckBoxPanelViewModel From(KeyValuePair<string, bool> checkBox)
        {
            var displayNameID = checkBox.Key;
            var isChecked = checkBox.Value;

            return new CheckBoxPanelViewModel(displayNameID, isChecked);
        }
    }
}
