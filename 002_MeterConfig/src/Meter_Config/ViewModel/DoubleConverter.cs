/*
 * Formats a number for a multi-binding. values[0] is the number, given either as a double or as a
 * DoubleCelllModel whose Value is used. values[1] is the number of decimal places.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Meter_Config.ViewModel
{
    public class DoubleConverter : IMultiValueConverter
    {
        public Object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double? value = null;
            if (values[0] != null)
                if (values[0].GetType() == typeof(Managers.DoubleCelllModel))
                    value = (values[0] as Managers.DoubleCelllModel).Value;
                else
                    value = values[0] as double?;
            int? decimalCount = values[1] as int?;

            // A null or unrecognised number, or a missing decimal count, is shown as "-".
            if (value == null || decimalCount == null)
                return "-";
            string template = new System.String('0', (int)decimalCount);

            // With a decimal count of 2 the format becomes "0.00", so 3.14159 is shown as 3.14.
            return value.Value.ToString("0." + template);
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
