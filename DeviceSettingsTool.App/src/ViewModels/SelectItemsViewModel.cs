/*
 * Backs a dialog listing named checkboxes. From turns each name/checked pair into a
 * CheckBoxPanelViewModel and skips any that come back null. The constructor wraps the children in
 * a reactive list. Running OK collects each child's current pair into CheckBoxList, in list order.
 * Cancel leaves CheckBoxList as it was, which stays null unless OK has run.
 */
using DeviceSettingsTool.Command;
using ReactiveUI;
using System.Collections.Generic;

namespace DeviceSettingsTool.App.ViewModels
{
    public class SelectItemsViewModel : ReactiveUI.ReactiveObject
    {
        private ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> _okCommand;
        public List<KeyValuePair<string, bool>> _checkBoxList;
        private ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> _cancelCommand;

        public SelectItemsViewModel(IEnumerable<CheckBoxPanelViewModel> children)

        {
            // The lambda reads Children only when OK runs, so setting Children later in the
            // constructor is still in time.
            OKCommand = ReactiveCommand.Create(() =>
            {
                CheckBoxList = AggregateConfigurations(Children);
            });
            CancelCommand = ReactiveCommand.Create(() =>
            {

            });

            // Copies the given children into a ReactiveList that the view can observe.
            Children = new ReactiveList<CheckBoxPanelViewModel>(children);
        }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> OKCommand
        {
            get { return _okCommand; }
            set { this.RaiseAndSetIfChanged(ref _okCommand, value); }
        }
        public List<KeyValuePair<string, bool>> CheckBoxList
        {
            get { return _checkBoxList; }
            set { this.RaiseAndSetIfChanged(ref _checkBoxList, value); }
        }
        public IReactiveList<CheckBoxPanelViewModel> Children { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> CancelCommand
        {
            get { return _cancelCommand; }
            set { this.RaiseAndSetIfChanged(ref _cancelCommand, value); }
        }

        public static SelectItemsViewModel From(IEnumerable<KeyValuePair<string, bool>> checkBoxList)
        {
            var children = new List<CheckBoxPanelViewModel>();
            // A null input gives a dialog with no children, and OK then sets CheckBoxList to an
            // empty list.
            if (checkBoxList != null)
            {
                foreach (var item in checkBoxList)
                {
                    var value = CheckBoxPanelViewModel.From(item);
                    if (value != null)
                    {
                        children.Add(value);
                    }
                }
            }

            return new SelectItemsViewModel(children);
        }
        /// <summary>
        /// Produces one pair per child, in enumeration order, with duplicates kept; for example,
        /// two children give a two-element list.
        /// </summary>
        public List<KeyValuePair<string, bool>> AggregateConfigurations(IEnumerable<CheckBoxPanelViewModel> children)
        {
            var Values = new List<KeyValuePair<string, bool>>();
            foreach (var child in children)
            {
                Values.Add(child.AggregateConfigurations());
            }
            return Values;
        }
    }
}
