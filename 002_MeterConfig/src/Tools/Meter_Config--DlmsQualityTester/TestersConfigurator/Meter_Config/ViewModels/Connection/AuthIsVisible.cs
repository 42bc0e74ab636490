/*
 * Binding converter that shows an element only when the bound AuthItem's access type equals the
 * AccessType named in the converter parameter. It collapses the element otherwise, and when the
 * value is null. Conversion works one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DLMSClient.Net;
using MeterManagerDataBase;

namespace Meter_Config.ViewModel
{
    public class AuthIsVisible : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return Visibility.Collapsed;

            var validValue = value as AuthItem;
            var validatedParameter = AccessType.NoSecurity;
            Enum.TryParse(parameter as string, out validatedParameter);

            return validValue.Type == validatedParameter ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
