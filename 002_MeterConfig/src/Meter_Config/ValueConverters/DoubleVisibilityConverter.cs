/*
 * Hides an element when its bound number is NaN and shows it otherwise; the binding is one-way
 * because converting back throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Meter_Config.ValueConverters
{
    public class DoubleVisibilityConverter : IValueConverter
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value must be a boxed double, so null or any other type fails the cast and
            // throws.
            return Double.IsNaN((double) value) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }

    
}
