/*
 * Represents one display row: a title, value text and a brush. Header rows use the string
 * constructor, which parses a color string such as "#FFCC33"; otherwise the brush stays fully
 * transparent. Data rows use the numeric constructor, which writes "-" for null or fixed decimals,
 * so 1.5 with three decimals becomes "1.500" with the current culture's separator.
 */
namespace Meter_Config.Managers
{
    public class NetworkParameterCell
    {
        public System.Windows.Media.Brush Color { get; set; } = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
        public NetworkParameterCell(string title, string value, string color = null)
        {
            Title = title;
            Value = value;
            if (color != null)
                Color = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(color));
        }

        public NetworkParameterCell(string title, double? value, int afterPointVisibility)
        {
            Title = title;
            if (value == null)
                Value = "-";
            else
            {
                var opaq = new string('0', afterPointVisibility);
                Value = value.Value.ToString("0." + opaq);
            }
        }

        public string Title { get; set; }

        public string Value { get; set; }
    }
}
