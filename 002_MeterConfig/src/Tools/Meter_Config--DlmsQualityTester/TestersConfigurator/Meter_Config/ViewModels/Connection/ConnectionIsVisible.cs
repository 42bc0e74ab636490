/*
 * Binding converter that shows an element only when the bound ConnectionItem's type equals the
 * ConnectionTypes member named in the converter parameter. Null values and values that are not a
 * ConnectionItem collapse it, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using MeterManagerDataBase;

namespace Meter_Config.ViewModel
{
    public class ConnectionIsVisible : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return Visibility.Collapsed;

            ConnectionItem validValue = value as ConnectionItem;
            var validatedParameter = ConnectionTypes.ConnectionOpto;
            // The parameter is parsed by member name, e.g. "ConnectionOpto", so its spelling and
            // case must match the enum member.
            Enum.TryParse(parameter as string, out validatedParameter);

            return validValue != null && validValue.Type == validatedParameter ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
