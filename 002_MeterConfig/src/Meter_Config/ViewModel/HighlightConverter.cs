/*
 * One-way WPF value converters for bindings. Two of them turn a bool into a SolidColorBrush, with
 * one color for true and another for false, and the third halves a double. Each ConvertBack throws
 * NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Meter_Config.ViewModel
{
    [ValueConversion(typeof(bool), typeof(Color))]
    public class HighlightConverter : IValueConverter
    {
        /// <summary>
        /// value must be a boxed bool; null or any other type makes the cast throw. A new brush is
        /// built on every call.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Color color = (bool)value ? (Color)ColorConverter.ConvertFromString("#8CE4FA") : (Color)ColorConverter.ConvertFromString("#E9E9E9"); ;
            return new SolidColorBrush(color);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }


    [ValueConversion(typeof(bool), typeof(Color))]
    public class HighlightFontConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Color color = (bool)value ? (Color)ColorConverter.ConvertFromString("Black") : (Color)ColorConverter.ConvertFromString("#ACACAC"); ;
            return new SolidColorBrush(color);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class HalfConventer : IValueConverter
    {
        /// <summary>
        /// value must be a boxed double; for example, 300 gives 150. A boxed int or null makes the
        /// unboxing cast throw.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (double)value / 2.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
