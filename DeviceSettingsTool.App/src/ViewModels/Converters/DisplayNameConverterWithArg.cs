/*
 * Builds localized text from a format pattern. The converter parameter is the resource ID of the
 * pattern, and the bound value is inserted unchanged into its {0} slot, so a pattern "Port {0}"
 * with value "2" gives "Port 2".
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DeviceSettingsTool.App.ViewModels.DisplayName;
using System.Windows;

namespace DeviceSettingsTool.App.ViewModels.Converters
{
    class DisplayNameConverterWithArg : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var displayNameID = value as string;
            if (displayNameID == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // The value and the parameter must both be strings; if either is not, the result is
            // UnsetValue.
            var frontStr = parameter as string;
            if (frontStr == null)
            {
                return DependencyProperty.UnsetValue;
            }
            return string.Format(DisplayNameRepository.Find(frontStr, CultureInfo.CurrentCulture), displayNameID);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
