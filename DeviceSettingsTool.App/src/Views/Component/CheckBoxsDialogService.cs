/*
 * Shows a modal checkbox-selection dialog, owned by the application's main window, built from a
 * list of ID/checked pairs. It returns the list that the dialog's view model holds once the dialog
 * closes.
 */
using DeviceSettingsTool.App.ViewModels;
using DeviceSettingsTool.App.ViewModels.DisplayName;
using DeviceSettingsTool.App.ViewModels.Services;
using DeviceSettingsTool.Command;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Windows;

namespace DeviceSettingsTool.App.Views.Component
{
    public class CheckBoxsDialogService : ICheckBoxListDialogService
    {
        /// <summary>
        /// ShowDialog blocks until the window closes, so the returned list reflects the user's
        /// edits. The ShowDialog result is not checked, so the list is returned however the window
        /// was closed.
        /// </summary>
        public IEnumerable<KeyValuePair<string, bool>> DisplayDialog(IEnumerable<KeyValuePair<string, bool>> checkBoxList)
        {
            // CheckBoxListから生成
            SelectItemsView itemsView = new SelectItemsView();
            var viewModel = SelectItemsViewModel.From(checkBoxList);
            itemsView.ViewModel = viewModel;
            // Sets both ViewModel and DataContext so that reactive bindings and ordinary bindings
            // resolve to the same instance.
            itemsView.DataContext = viewModel;

            // 表示のためのウィンドウの設定
            itemsView.Owner = Application.Current.MainWindow;

            // ダイアログを表示
            itemsView.ShowDialog();

            // ダイアログで選択された結果を返す
            return viewModel.CheckBoxList;
        }

    }
}
