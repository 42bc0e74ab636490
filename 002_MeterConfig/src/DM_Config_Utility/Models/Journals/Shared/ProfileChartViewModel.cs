/*
 * Builds a LiveCharts chart where each visible, non-empty journal group gets its own labelled row
 * and its events become points on that row. X is measured in hours of DateTime ticks, so From and
 * To always shadow FromDate and ToDate in those units. The visible window is moved by the scale
 * commands, by the begin date and by SelectedDate, which also marks matching points. The
 * constructor has to set FromDate before SelectedScale, because UpdateScale takes ToDate and
 * _scale from the current FromDate.
 */
using DLMSClient.Net.DlmsEventsProfiles;
using DLMSClient.Net.MeterVariants.StemProfiles;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Definitions.Series;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using CharterType = LiveCharts.Wpf.CartesianChart;
using SeriesType = LiveCharts.Wpf.LineSeries;

namespace Meter_Config.Models.Journals.Shared
{
    public class ProfileChartViewModel : ObservableObject
    {
        /// <summary>
        /// Must be a key of _allScales: the constructor assigns it to SelectedScale, and
        /// UpdateScale indexes the dictionary with it.
        /// </summary>
        private static readonly string _defaultScale = "1 день";
        /// <summary>
        /// Maps each scale label to a window width. Any value given to SelectedScale must be one of
        /// these keys, or the indexer in UpdateScale throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, TimeSpan> _allScales = new Dictionary<string, TimeSpan>
        {
            {"1 мин.", new TimeSpan(0, 1, 0)},
            {"10 мин.", new TimeSpan(0, 10, 0)},
            {"30 мин.", new TimeSpan(0, 30, 0)},
            {"1 ч.", new TimeSpan(1, 0, 0)},
            {_defaultScale, new TimeSpan(24, 0, 0)},
            {"1 неделя", new TimeSpan(24*7, 0, 0)}
        };

        private DateTime selectedDate;
        private DateTime fromDate;
        private DateTime toDate;
        private double from;
        private double to;
        private string _selectedScale;
        /// <summary>
        /// Window width used by MoveNext, MovePrev and UpdateFromToDate; it stays zero until
        /// SelectedScale has been set once.
        /// </summary>
        private TimeSpan _scale;
        private DateTime _selectedBeginDate;

        public DateTime FromDate
        {
            get => fromDate;
            set
            {
                fromDate = value;
                // One hour is 36,000,000,000 ticks, so a date 72,000,000,000 ticks after
                // DateTime.MinValue gives From = 2.0.
                From = (double)value.Ticks / TimeSpan.FromHours(1).Ticks;
            }
        }

        public DateTime ToDate
        {
            get => toDate;
            set
            {
                toDate = value;
                To = (double)value.Ticks / TimeSpan.FromHours(1).Ticks;
            }
        }

        /// <summary>
        /// Only From and To raise change notifications; FromDate and ToDate change silently through
        /// these setters.
        /// </summary>
        public double From
        {
            get => from;
            set
            {
                Set(nameof(From), ref from, value);
                // Writes the backing field instead of FromDate, which would call back into this
                // setter and loop forever. The cast to long drops any fraction of a tick.
                fromDate = new DateTime((long)(value * TimeSpan.FromHours(1).Ticks));
            }
        }

        public double To
        {
            get => to;
            set
            {
                Set(nameof(To), ref to, value);
                toDate = new DateTime((long)(value * TimeSpan.FromHours(1).Ticks));
            }
        }

        public double Height { get; set; }

        public double Min { get; set; }

        public double Max { get; set; }

        public string[] Labels { get; set; }

        public Func<double, string> Formatter { get; set; }

        public Func<double, string> FormatterY { get; set; }

        public SeriesCollection Series { get; set; }

        public RelayCommand MoveNextCommand { get; set; }

        public RelayCommand MovePrevCommand { get; set; }

        public RelayCommand ApplyStartDateCommand { get; set; }

        public DateTime SelectedDate
        {
            get => selectedDate;
            set
            {
                Set(nameof(SelectedDate), ref selectedDate, value);
                // Runs on every assignment, even when the value has not changed, because the
                // result of Set is ignored.
                UpdateSeleted();
            }
        }

        public string SelectedScale
        {
            get => _selectedScale;
            set
            {
                Set("SelectedGateway", ref _selectedScale, value);
                // A new scale keeps FromDate and recomputes ToDate from it.
                UpdateScale();
            }
        }
        
        private List<string> _scaleOptions = _allScales.Keys.ToList();

        public List<string> ScaleOptions
        {
            get => _scaleOptions;
            set
            {
                Set(nameof(ScaleOptions), ref _scaleOptions, value);
            }
        }

        /// <summary>
        /// A null scale leaves the window untouched. For FromDate 10:00 and "1 ч.", ToDate becomes
        /// 11:00 and _scale becomes one hour.
        /// </summary>
        private void UpdateScale()
        {
            if (SelectedScale == null) return;

            var scale = _allScales[SelectedScale];
            ToDate = FromDate.Add(scale);
            _scale = scale;
        }

        public DateTime SelectedBeginDate
        {
            get => _selectedBeginDate;
            set => Set(nameof(SelectedBeginDate), ref _selectedBeginDate, value);
        }

        /// <summary>
        /// Both ends move by _scale, so the width is kept; a 10:00–11:00 window with a one-hour
        /// scale becomes 11:00–12:00.
        /// </summary>
        public void MoveNext()
        {
            FromDate = FromDate.Add(_scale);
            ToDate = ToDate.Add(_scale);
            SelectedBeginDate = FromDate;
        }

        public void MovePrev()
        {
            FromDate = FromDate.Add(-_scale);
            ToDate = ToDate.Add(-_scale);
            SelectedBeginDate = FromDate;
        }

        /// <summary>
        /// Needs Series to be set already. Only ChartVModel points whose Date exactly equals
        /// SelectedDate are marked. The window is then centred on SelectedDate with its current
        /// width, not _scale: a 2-hour window around 12:00 becomes 11:00–13:00.
        /// </summary>
        private void UpdateSeleted()
        {
            foreach (var serie in Series)
            {
                foreach (var item in serie.Values)
                {
                    var model = item as ChartVModel;
                    if (model != null)
                    {
                        model.IsSelected = model.Date == SelectedDate;
                    }
                }
            }

            var scale = ToDate - FromDate;

            FromDate = SelectedDate.AddSeconds(-(scale.TotalSeconds / 2));
            ToDate = SelectedDate.AddSeconds((scale.TotalSeconds / 2));
        }

        /// <summary>
        /// Restarts the window at SelectedBeginDate with the width of the current scale.
        /// </summary>
        public void UpdateFromToDate()
        {
            FromDate = SelectedBeginDate;
            ToDate = SelectedBeginDate.Add(_scale);
        }

        public ProfileChartViewModel(BaseJournalProfile[] profiles, Dictionary<GroupId, bool> visibility)
        {
            MoveNextCommand = new RelayCommand(MoveNext);
            MovePrevCommand = new RelayCommand(MovePrev);
            ApplyStartDateCommand = new RelayCommand(UpdateFromToDate);

            Formatter = value =>
            {
                var ticks = value * TimeSpan.FromHours(1).Ticks;
                // new DateTime would throw for ticks outside its range, so such axis values get an
                // empty label; zero ticks is excluded too.
                if (ticks <= DateTime.MinValue.Ticks || ticks >= DateTime.MaxValue.Ticks) return "";
                var dt = new DateTime((long)ticks);
                return dt.ToString("d/M/yy HH:mm:ss");
            };

            FormatterY = value =>
            {
                return value.ToString();
            };

            // X uses the same hour units as From and To, so the axis limits and the points line
            // up. Selected points are filled black and the rest white. The mapper is given to the
            // SeriesCollection and so applies to every series.
            var indFirst = Mappers.Xy<ChartVModel>()
                .X(dayModel => (double)dayModel.Date.Ticks / TimeSpan.FromHours(1).Ticks)
                .Y(dayModel => dayModel.Row)
                .Fill(model => model.IsSelected
                    ? new SolidColorBrush(Color.FromArgb(255, 0, 0, 0))
                    : new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)));

            // The empty first label leaves row 0 blank. After a group's label is added,
            // labels.Count() - 1 is that group's row; for the first group this is 1.
            var labels = new List<string> { "" };
            var series = new List<SeriesType>();
            // Seeding with DateTime.Now keeps Min() from running on an empty list, so the window
            // starts at whichever is earlier: now or the first pair-group event.
            var minDates = new List<DateTime>() { DateTime.Now };
            if (profiles != null)
            {
                foreach (var journalStartProfile in profiles)
                {

                    journalStartProfile.Groups.ForEach(group =>
                    {
                        // A group is drawn only if it has units, its Id is a key in visibility and
                        // that entry is true. visibility must not be null once a group is checked.
                        if (!(group.Units.Count == 0 || !visibility.ContainsKey(group.Id)) && visibility[group.Id])
                        {
                            labels.Add(group.Description);

                            var pointValues = new ChartValues<ChartVModel>();
                            // Single and impulse-input groups plot every unit as its own event.
                            if (group is SingleEventGroup || group is GarlaniaImpulseInputEventGroup || group is StemImpulseInputEventGroup)
                            {
                                group.Units.ForEach(unit =>
                                {
                                    pointValues.AddRange(
                                        ChartVModel.GetModelForEvent(unit.Time, unit.Description,
                                            labels.Count() - 1));
                                });
                            }
                            else if (group is PairEventGroup)
                            {
                                // A unit whose Value equals EventCodeOn opens an interval. A
                                // second On while one is open plots the earlier On alone. Any
                                // other unit closes the open interval, or is plotted alone if none
                                // is open. An On left open at the end is plotted alone. For On,
                                // On, Off, the first On stands alone and the second spans up to
                                // the Off.
                                var pairGroup = (PairEventGroup)group;
                                GroupUnit lastOnUnit = null;
                                group.Units.ForEach(unit =>
                                {
                                    if (unit.Value.Equals((ushort)pairGroup.EventCodeOn))
                                    {
                                        if (lastOnUnit != null)
                                            pointValues.AddRange(
                                                ChartVModel.GetModelForEvent(
                                                    lastOnUnit.Time,
                                                    lastOnUnit.Description,
                                                    labels.Count() - 1));
                                        lastOnUnit = unit;
                                    }
                                    else
                                    {
                                        if (lastOnUnit == null)
                                            pointValues.AddRange(
                                                ChartVModel.GetModelForEvent(
                                                    unit.Time,
                                                    unit.Description,
                                                    labels.Count() - 1));
                                        else
                                        {
                                            pointValues.AddRange(
                                                ChartVModel.GetModelForEvent(
                                                    lastOnUnit.Time,
                                                    unit.Time,
                                                    lastOnUnit.Description,
                                                    unit.Description,
                                                    labels.Count() - 1));

                                            lastOnUnit = null;
                                        }
                                    }
                                });
                                if (lastOnUnit != null)
                                    pointValues.AddRange(
                                        ChartVModel.GetModelForEvent(
                                            lastOnUnit.Time,
                                            lastOnUnit.Description,
                                            labels.Count() - 1));
                                // Units is known to be non-empty here, so Min cannot throw. Only
                                // pair groups can pull the window start back.
                                minDates.Add(group.Units.Min(m => m.Time));
                            }

                            // Each group becomes one line series with no fill and square markers.
                            series.Add(new SeriesType
                            {
                                Values = pointValues,
                                DataLabels = false,
                                PointGeometry = Square,
                                StrokeThickness = 2,
                                Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0)),
                                PointGeometrySize = 10
                            });
                        }
                    });
                }
            }

            // FromDate must come before SelectedScale; in the other order UpdateScale would add
            // the scale to the default DateTime.
            FromDate = minDates.Min();
            SelectedBeginDate = FromDate;
            SelectedScale = _defaultScale;

            Series = new SeriesCollection(indFirst);
            Series.AddRange(series);

            Labels = labels.ToArray();

            // Three drawn groups give four labels, so Max is 4 and Height is 100, at 25 per row
            // including the blank one.
            Min = 0;
            Max = labels.Count();
            Height = labels.Count() * 25;
        }

        public static Geometry Square
        {
            get
            {
                // A new rectangle, 1 wide and 5 high, is parsed on each get and frozen, so it
                // cannot be modified and can be shared across threads.
                var point = Geometry.Parse("M 0,0 L 1,0  1,5  0,5 z");
                point.Freeze();
                return point;
            }
        }
    }
}
