/*
 * Converts a string resource ID bound from the view into its localized text by looking it up in
 * DisplayNameRepository. Any bound value that is not a string yields
 * DependencyProperty.UnsetValue, so the binding falls back to its own default.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DeviceSettingsTool.App.ViewModels.DisplayName;
using System.Windows;

namespace DeviceSettingsTool.App.ViewModels.Converters
{
    class DisplayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var DisplayNameID = value as string;
            if (DisplayNameID == null)
            {
                return DependencyProperty.UnsetValue;
            }
            // The lookup uses CultureInfo.CurrentCulture, not the culture argument the binding
            // passes in.
            return DisplayNameRepository.Find(DisplayNameID, CultureInfo.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
