// Stand-in for LiveCharts.Wpf 0.9.7 (not served here): chart, axis and series controls that hold their settings and draw nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LiveCharts.Wpf.Charts.Base
{
    public abstract class Chart : Control
    {
        public static readonly DependencyProperty SeriesProperty =
            DependencyProperty.Register(nameof(Series), typeof(SeriesCollection), typeof(Chart));

        protected Chart()
        {
            Series = new SeriesCollection();
        }

        public SeriesCollection Series
        {
            get => (SeriesCollection)GetValue(SeriesProperty);
            set => SetValue(SeriesProperty, value);
        }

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

    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty LabelFormatterProperty =
            DependencyProperty.Register(nameof(LabelFormatter), typeof(Func<double, string>), typeof(Axis));
        public static readonly DependencyProperty LabelsProperty =
            DependencyProperty.Register(nameof(Labels), typeof(IList<string>), typeof(Axis));
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register(nameof(MinValue), typeof(double), typeof(Axis), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register(nameof(MaxValue), typeof(double), typeof(Axis), new PropertyMetadata(double.NaN));

        public double FontSize { get; set; }
        public Brush Foreground { get; set; }
        public Separator Separator { get; set; } = new Separator();
        public string Title { get; set; }

        public Func<double, string> LabelFormatter
        {
            get => (Func<double, string>)GetValue(LabelFormatterProperty);
            set => SetValue(LabelFormatterProperty, value);
        }

        public IList<string> Labels
        {
            get => (IList<string>)GetValue(LabelsProperty);
            set => SetValue(LabelsProperty, value);
        }

        public double MinValue
        {
            get => (double)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }
    }

    public class AxesCollection : ObservableCollection<Axis>
    {
    }

    public class StepLineSeries : Definitions.Series.ISeriesView
    {
        public IChartValues Values { get; set; }
        public string Title { get; set; }
        public double PointGeometrySize { get; set; }
        public double StrokeThickness { get; set; }
    }

    public abstract class Series : FrameworkElement, Definitions.Series.ISeriesView
    {
        public IChartValues Values { get; set; }
        public string Title { get; set; }
        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; }
        public bool DataLabels { get; set; }
        public Geometry PointGeometry { get; set; }
    }

    public class LineSeries : Series
    {
        public double PointGeometrySize { get; set; }
        public double LineSmoothness { get; set; }
    }

    public class ColumnSeries : Series
    {
        public double ColumnPadding { get; set; }
    }

    public class CartesianChart : Charts.Base.Chart
    {
        private readonly List<Axis> _axes = new List<Axis>();
        private AxesCollection _axisX;
        private AxesCollection _axisY;

        public CartesianChart()
        {
            AxisX = new AxesCollection();
            AxisY = new AxesCollection();
        }

        public AxesCollection AxisX
        {
            get => _axisX;
            set
            {
                _axisX = value;
                Adopt(value);
            }
        }

        public AxesCollection AxisY
        {
            get => _axisY;
            set
            {
                _axisY = value;
                Adopt(value);
            }
        }

        public ZoomingOptions Zoom { get; set; }

        protected override IEnumerator LogicalChildren => _axes.GetEnumerator();

        private void Adopt(AxesCollection axes)
        {
            foreach (var axis in axes)
            {
                AddAxis(axis);
            }
            axes.CollectionChanged += (sender, args) =>
            {
                foreach (Axis axis in args.NewItems ?? new Axis[0])
                {
                    AddAxis(axis);
                }
            };
        }

        private void AddAxis(Axis axis)
        {
            _axes.Add(axis);
            AddLogicalChild(axis);
        }
    }
}
