/*
 * WPF one-way converter that shows a boxed double as its text in the current thread culture, not
 * the culture argument, and any other value, including null, as "-"; converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Meter_Config.ViewModel
{
    public class OptionalDoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is double d ? d.ToString() : "-";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
