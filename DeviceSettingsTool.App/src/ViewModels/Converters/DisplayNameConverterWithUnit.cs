/*
 * Joins two bound resource IDs from a multi-binding. The first names a format pattern, and the
 * localized text of the second, such as a unit, is placed into the pattern's {0} slot. With no
 * second string, the first text is shown alone. Conversion is one-way, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Resources;
using DeviceSettingsTool.App.ViewModels.DisplayName;
using System.Windows;

namespace DeviceSettingsTool.App.ViewModels.Converters
{
    class DisplayNameConverterWithUnit : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The values array must hold at least two entries, because both indexes are read
            // before any check.
            var frontStr = values[0] as string;
            var backStr = values[1] as string;

            if (frontStr == null)
            {
                return DependencyProperty.UnsetValue;
            }

            if (backStr == null)
            {
                return DisplayNameRepository.Find(frontStr, CultureInfo.CurrentCulture);
            }
            else
            {
                return string.Format(DisplayNameRepository.Find(frontStr, CultureInfo.CurrentCulture), DisplayNameRepository.Find(backStr, CultureInfo.CurrentCulture));
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
