/*
 * Draws a LiveCharts Cartesian chart off-screen and returns it as PNG bytes. One axis pair, one
 * chart and one viewbox are static, so every instance shares them. Init creates them lazily and
 * they are reused afterwards. Each GetImage call overwrites the titles, the Y range, the grid
 * step, the legend and the series with the values of the current instance, then lays the chart out
 * and encodes it. Dispose clears the series collection the caller passed in.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LiveCharts;
using LiveCharts.Wpf;
using LiveCharts.Wpf.Charts.Base;
using LiveCharts.Wpf.Components;
using Axis = LiveCharts.Wpf.Axis;
using Separator = LiveCharts.Wpf.Separator;

namespace StemReportLibrary
{
    internal class QualityChartModel : IDisposable
    {
        /// <summary>
        /// This is the caller's collection and is attached to the shared chart as is. Dispose
        /// clears it.
        /// </summary>
        public SeriesCollection Series { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public string XTitle { get; set; }
        public string YTitle { get; set; }

        public DateTime? MinXValue { get; }
        public DateTime? MaxXValue { get; }

        /// <summary>
        /// Static brushes, so every axis created by Init uses these same brush instances.
        /// </summary>
        private static SolidColorBrush _foregroundColor = new SolidColorBrush(Color.FromArgb(250, 0, 0, 0));
        private static SolidColorBrush _separatorColor = new SolidColorBrush(Color.FromArgb(180, 0, 0, 0));

        public QualityChartModel(SeriesCollection series, double minValue, double maxValue, string xTitle, string yTitle, DateTime? minx = null, DateTime? maxx = null)
        {
            Series = series;
            MaxValue = maxValue;
            MinValue = minValue;
            XTitle = xTitle;
            YTitle = yTitle;
            MinXValue = minx;
            MaxXValue = maxx;
        }

        /// <summary>
        /// X values are hours counted from DateTime tick zero. Example: 1.5 becomes 1.5 ×
        /// 36,000,000,000 ticks, which formats as "01:30:00\n1/1/1".
        /// </summary>
        public static Func<double, string> FormaterX { get; } = value =>
            new DateTime((long)(value * TimeSpan.FromHours(1).Ticks)).ToString("HH:mm:ss\nd/M/yy");
        /// <summary>
        /// The format keeps four decimals, so 0.5 shows as "0.5000".
        /// </summary>
        public static Func<double, string> FormaterY { get; } =
            value => value.ToString("0.0000");


        /// <summary>
        /// Every instance reuses these static elements, so each GetImage call replaces the settings
        /// left by the previous call.
        /// </summary>
        private static Axis _axisX, _axisY;
        private static CartesianChart _chart;
        private static Viewbox _viewBox;

        /// <summary>
        /// Инициализация необходимая только для отрисовки графиков в не главном потоке. При инициализации выполняется обращение к Application.Current.Resources, что при работе из главного потока приводит к локу.
        /// </summary>
        private static void Init()
        {
            // Each element is created only when missing, so calling Init again keeps the existing
            // ones.
            if (_axisX == null)
                _axisX = new Axis
                {
                    FontSize = 20,
                    LabelFormatter = FormaterX,
                    Foreground = _foregroundColor,
                    Separator = new Separator
                    {
                        StrokeThickness = 0.5,
                        Stroke = _separatorColor
                    }
                };
            if (_axisY == null)
                _axisY = new Axis
                {
                    LabelFormatter = FormaterY,
                    FontSize = 20,
                    Foreground = _foregroundColor,
                    Separator = new Separator
                    {
                        StrokeThickness = 0.5,
                        Stroke = _separatorColor
                    }
                };
            if (_chart == null)
            {
                _chart = new CartesianChart
                {
                    DisableAnimations = true,
                    Width = 1650,
                    Height = 900,
                    LegendLocation = LegendLocation.Right,
                    AxisX = new AxesCollection
                    {
                        _axisX
                    },
                    AxisY = new AxesCollection
                    {
                        _axisY
                    },
                    Zoom = ZoomingOptions.None
                };
                // ChartLegend is used right after the chart is built.
                _chart.ChartLegend.FontSize = 25;
            }
            if (_viewBox == null)
                _viewBox = new Viewbox();
        }

        public byte[] GetImage(int hoursScale, bool withLegend)
        {
            //Костыль для того, чтобы гарантировать, что график отрисуется. при нулевой разнице минимального и максимального значений осей, оси при отрисовке уезжают за пределы plotArea.
            if (Math.Abs(MinValue - MaxValue) < 0.01)
            {
                // Example: a flat range of 230 to 230 becomes 229 to 231.
                MaxValue += 1;
                MinValue -= 1;
            }

            // Init builds every missing element in one call, so the later null checks normally
            // find them already created.
            if (_axisX == null)
                Init();
            // Because X is measured in hours, the step equals hoursScale. For example, 6 puts a
            // grid line every six hours.
            _axisX.Separator.Step = (double) new TimeSpan(hoursScale, 0, 0).Ticks /
                                    TimeSpan.FromHours(1).Ticks;
            _axisX.Title = XTitle;

            if (_axisY == null)
                Init();
            _axisY.Title = YTitle;
            _axisY.MinValue = MinValue;
            _axisY.MaxValue = MaxValue;
            if (_chart == null)
                Init();
            // The legend is turned off when it is not wanted, because the shared chart would
            // otherwise keep the setting from an earlier call.
            _chart.LegendLocation = withLegend ? LegendLocation.Right : LegendLocation.None;

            // Assigning an empty collection first means the next assignment always changes the
            // property value, even when the same collection is passed again.
            _chart.Series = new SeriesCollection();
            _chart.Series = Series;

            if (_viewBox == null)
                Init();

            // Without a window, the chart gets its ActualWidth and ActualHeight only through this
            // explicit layout. EncodeVisual uses those two values as the bitmap size.
            _viewBox.Child = _chart;
            _viewBox.Measure(_chart.RenderSize);
            _viewBox.Arrange(new Rect(new Point(), _chart.RenderSize));
            _chart.Update(true, true);
            _viewBox.UpdateLayout();

            return SaveToPng(_chart);
        }

        private byte[] SaveToPng(FrameworkElement visual)
        {
            var encoder = new PngBitmapEncoder();
            using (var stream = EncodeVisual(visual, encoder))
            {
                // ToArray copies out the encoded bytes before the using block disposes the stream.
                return stream.ToArray();
            }
        }

        private MemoryStream EncodeVisual(FrameworkElement visual, BitmapEncoder encoder)
        {
            // At 96 DPI, one device-independent unit maps to one pixel.
            var target = new RenderTargetBitmap((int) visual.ActualWidth, (int) visual.ActualHeight, 96, 96,
                PixelFormats.Pbgra32);
            target.Render(visual);
            var frame = BitmapFrame.Create(target);
            encoder.Frames.Add(frame);
            var stream = new MemoryStream();
            encoder.Save(stream);
            return stream;
        }

        public void Dispose()
        {
            Series.Clear();
        }
    }
}
