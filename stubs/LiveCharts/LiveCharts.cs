// Stand-in for LiveCharts 0.9.7 (not served here): the chart data types the project fills; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LiveCharts
{
    public enum LegendLocation
    {
        None,
        Top,
        Bottom,
        Left,
        Right
    }

    public enum ZoomingOptions
    {
        None,
        X,
        Y,
        Xy
    }

    public interface IChartValues : System.Collections.IList
    {
    }

    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
        public ChartValues()
        {
        }

        public ChartValues(IEnumerable<T> values) : base(values)
        {
        }

        public void AddRange(IEnumerable<T> values)
        {
            foreach (var value in values)
            {
                Add(value);
            }
        }
    }

    public class SeriesCollection : ObservableCollection<Definitions.Series.ISeriesView>
    {
        public object Configuration { get; set; }

        public SeriesCollection()
        {
        }

        public SeriesCollection(object configuration)
        {
            Configuration = configuration;
        }

        public void AddRange(IEnumerable<Definitions.Series.ISeriesView> series)
        {
            foreach (var item in series)
            {
                Add(item);
            }
        }
    }
}

namespace LiveCharts.Definitions.Series
{
    public interface ISeriesView
    {
        IChartValues Values { get; set; }
    }
}

namespace LiveCharts.Configurations
{
    public class CartesianMapper<T>
    {
        public Func<T, double> XFunc { get; private set; }
        public Func<T, double> YFunc { get; private set; }
        public Func<T, object> FillFunc { get; private set; }

        public CartesianMapper<T> X(Func<T, double> predicate)
        {
            XFunc = predicate;
            return this;
        }

        public CartesianMapper<T> Y(Func<T, double> predicate)
        {
            YFunc = predicate;
            return this;
        }

        public CartesianMapper<T> Fill(Func<T, object> predicate)
        {
            FillFunc = predicate;
            return this;
        }
    }

    public static class Mappers
    {
        public static CartesianMapper<T> Xy<T>()
        {
            return new CartesianMapper<T>();
        }
    }
}
