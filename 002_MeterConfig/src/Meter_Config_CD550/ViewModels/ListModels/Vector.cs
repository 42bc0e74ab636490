/*
 * Holds one vector as a value, an angle and a WPF brush; the parameterless constructor leaves
 * Color null.
 */
using System.Windows.Media;

namespace Meter_Config.ViewModel
{
    public class Vector
    {
        public Vector(double value, double angle, string color)
        {
            Value = value;
            Angle = angle;


            // ColorConverter accepts named or hex strings such as "Red" or "#FF0000"; an
            // unparsable string throws here.
            Color = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));

        }

        public Vector()
        {
        }

        public double Value { get; set; }
        public double Angle { get; set; }

        public Brush Color { get; set; }
    }
}
