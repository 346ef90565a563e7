/*
 * Shows the application's message boxes over the main window. Each method looks up the message
 * text and the "DeviceSettings" caption by display-name ID in the current culture, then picks the
 * buttons and icon for the kind of message. The OK/Cancel variants return the user's choice, while
 * the others only inform.
 */
using DeviceSettingsTool.App.ViewModels.Services;
using System.Windows;
using DeviceSettingsTool.Command;
using System.Collections.Generic;
using System.Globalization;
using DeviceSettingsTool.App.ViewModels.DisplayName;

namespace DeviceSettingsTool.App.Views.Component
{
    /// <summary>
    /// MessageDialogServiceのViewの実装
    /// </summary>
    public class MessageDialogService : IMessageDialogService
    {
        /// <summary>
        /// Information message with an asterisk icon and a single OK button.
        /// </summary>
        public void ShowMessageDialogAsterisk(string displayNameID)
        {
            MessageBoxEx.Show(Application.Current.MainWindow,
                Find(displayNameID),
                Find("DeviceSettings"),
                MessageBoxButton.OK,
                MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Error message, shown with the hand icon.
        /// </summary>
        public void ShowMessageDialogError(string displayNameID)
        {
            MessageBoxEx.Show(Application.Current.MainWindow,
                 Find(displayNameID),
                 Find("DeviceSettings"),
                 MessageBoxButton.OK,
                 MessageBoxImage.Hand);
        }

        /// <summary>
        /// The looked-up text is a format string: size is inserted at its placeholders, so a text
        /// containing "{0}" with size 5 shows "5" there.
        /// </summary>
        public void ShowMessageDialogWarning(string displayNameID, int size)
        {
            MessageBoxEx.Show(Application.Current.MainWindow,
                string.Format(Find(displayNameID), size.ToString()),
                Find("DeviceSettings"),
                MessageBoxButton.OK,
                MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// Returns OK or Cancel so the caller can decide whether to continue.
        /// </summary>
        public MessageBoxResult ShowMessageDialogOKCancel(string displayNameID)
        {
            return MessageBoxEx.Show(Application.Current.MainWindow,
                 Find(displayNameID),
                 Find("DeviceSettings"),
                 MessageBoxButton.OKCancel,
                 MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// Builds the setting line from two lookups, the key's name and the name for that key and
        /// value. For example, key "A" with a value that renders as "1" looks up "A" and "A_1",
        /// joins them with a tab, and places the result into the message's format placeholder.
        /// </summary>
        public MessageBoxResult ShowMessageDialogForTestPrint(string displayNameID, KeyValuePair<string, Value> item)
        {
            var tab = new string('\t', 1);
            var value = Find(item.Key) + tab + Find(item.Key + "_" + item.Value);
            return MessageBoxEx.Show(
               Application.Current.MainWindow,
                string.Format(Find(displayNameID), value),
                Find("DeviceSettings"),
                MessageBoxButton.OKCancel,
                MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// A single lookup point that always uses the current culture, and is public static so
        /// other code can resolve display names the same way.
        /// </summary>
        public static string Find(string id)
        {
            return DisplayNameRepository.Find(id, CultureInfo.CurrentCulture);
        }

    }
}
