// Stand-in for LiveCharts.Wpf 0.9.7 (not served here): chart, axis and series controls that hold their settings and draw nothing.
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace LiveCharts.Wpf.Charts.Base
{
    public abstract class Chart : Control
    {
        public SeriesCollection Series { get; set; } = new SeriesCollection();
        public LegendLocation LegendLocation { get; set; }
        public bool DisableAnimations { get; set; }
        public UserControl ChartLegend { get; set; } = new UserControl();

        public void Update(bool restartView = false, bool force = false)
        {
            InvalidateVisual();
        }
    }
}

namespace LiveCharts.Wpf.Components
{
    public class ChartUpdater
    {
    }
}

namespace LiveCharts.Wpf
{
    public class Separator
    {
        public double StrokeThickness { get; set; }
        public Brush Stroke { get; set; }
        public double Step { get; set; }
    }

    public class Axis
    {
        public double FontSize { get; set; }
        public Func<double, string> LabelFormatter { get; set; }
        public Brush Foreground { get; set; }
        public Separator Separator { get; set; } = new Separator();
        public string Title { get; set; }
        public double MinValue { get; set; } = double.NaN;
        public double MaxValue { get; set; } = double.NaN;
    }

    public class AxesCollection : ObservableCollection<Axis>
    {
    }

    public class StepLineSeries
    {
        public IChartValues Values { get; set; }
        public double PointGeometrySize { get; set; }
        public double StrokeThickness { get; set; }
    }

    public class CartesianChart : Charts.Base.Chart
    {
        public AxesCollection AxisX { get; set; } = new AxesCollection();
        public AxesCollection AxisY { get; set; } = new AxesCollection();
        public ZoomingOptions Zoom { get; set; }
    }
}
