/*
 * View models that show meter archive data as a colored grid and a chart, and move it to and from
 * CSV files. Each concrete subclass reads one profile kind through DlmsManager, passing the public
 * Update as the callback. That Update starts a task that calls the private Update, which records
 * the meter info and then rebuilds brushes, grid table, captions and chart on the UI thread. Open
 * parses a semicolon-separated file into an archive and feeds it to the same private Update; Save
 * writes the current grid back out. NewChartModel turns normalized archive units into LiveCharts
 * series whose visibility follows per-series toggle items.
 */
using DLMSClient.Net;
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;

using Meter_Config.ViewModel;

using Microsoft.Win32;

using Meter_Config.Managers;
using Meter_Config.Models.CSV;
using Meter_Config.Models.Option;
using Meter_Config.Properties;

using MainWindowLib;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Wpf;
using Meter_Config.View;
using Color= System.Windows.Media.Color;

namespace Meter_Config.Models.AchieveModels
{
    public abstract class ArchiveDataViewModel : ObservableObject
    {
        /// <summary>
        /// Maps the first-cell text of each grid row to its background brush. It is rebuilt by
        /// Update and read by LoadingRow; a row name missing from the map makes the dictionary
        /// indexer throw KeyNotFoundException.
        /// </summary>
        private Dictionary<string, SolidColorBrush> _colors { get; set; }
        
        private double _minValue = 0;
        /// <summary>
        /// Starting chart window. Update resets it to 0..1 and Move recomputes it from the scroll
        /// position.
        /// </summary>
        private double _maxValue = 7.6;
        /// <summary>
        /// Taken from archive.UnitCount in Update; Move multiplies the scroll value by it to get
        /// the first visible position.
        /// </summary>
        private double _unitCount;
        private NewChartModel _chart;
        private DataView _data;
        private Visibility _archiveVisibility = Visibility.Collapsed;
        /// <summary>
        /// The default range is the day before the moment this view model was created, not the
        /// moment of reading.
        /// </summary>
        private DateTime _startTime = DateTime.Now.AddDays(-1);
        private DateTime _endTime = DateTime.Now;
        private bool _needReadAll;
        /// <summary>
        /// Set by every accepted archive. Save does nothing while it is null, so nothing can be
        /// saved before a device read or file load supplies meter info.
        /// </summary>
        private ArchiveMeterInfo _lastMeterInfo;
        private ScrollInfo _scrollInfo;

        
        public abstract void ReadArchive();

        

        public NewChartModel Chart
        {
            get { return _chart; }
            private set { Set(ref _chart, value); }
        }
        public DataView Data
        {
            get { return _data; }
            private set { Set(ref _data, value); }
        }

        public RelayCommand<DataGridRowEventArgs> LoadingRowCommand { get; }


        public ScrollInfo ScrollInfo
        {
            get { return _scrollInfo; }
            // Setting a scroll position also moves the chart window; a null value is stored but
            // leaves MinValue and MaxValue unchanged.
            set
            {
                _scrollInfo = value;
                Move(value);
            }
        }

        /// <summary>
        /// Each title is looked up by its key and the current language on every read, so the cast
        /// requires that entry to hold a string.
        /// </summary>
        public string ReadTitle
            => (string)AppTranslator.AllTranslatedContent["Считать"][AppTranslator.LanguageKey];

        public string OpenArchiveFileTitle
            => (string)AppTranslator.AllTranslatedContent["Открыть архив из файла"][AppTranslator.LanguageKey];

        public string SaveArchiveFileTitle
            => (string)AppTranslator.AllTranslatedContent["Сохранить архив в файл"][AppTranslator.LanguageKey];

        public string ReadArchiveFromDeviceTitle
            => (string)AppTranslator.AllTranslatedContent["Считать архив из прибора"][AppTranslator.LanguageKey];

        public string ReadAllTitle
            => (string)AppTranslator.AllTranslatedContent["Считать все"][AppTranslator.LanguageKey];
        
        public Dictionary<string, ColumnCaption> Captions { get; private set; }
        public string Title { get; private set; }
        

        public RelayCommand TitleClickCommand { get; }
        public RelayCommand ReadArchiveCommand { get; }
        public RelayCommand SaveCommand { get; }
        public RelayCommand OpenCommand { get; }

        public DateTime StartTime
        {
            get { return _startTime; }
            set { Set(ref _startTime, value); }
        }

        public DateTime EndTime
        {
            get { return _endTime; }
            set { Set(ref _endTime, value); }
        }

        public bool NeedReadAll
        {
            get { return _needReadAll; }
            set { Set(ref _needReadAll, value); }
        }

        public Visibility ArchiveVisibility
        {
            get { return _archiveVisibility; }
            set { Set(ref _archiveVisibility, value); }
        }

        public double MinValue
        {
            get { return _minValue; }
            set { Set(ref _minValue, value); }
        }

        public double MaxValue
        {
            get { return _maxValue; }
            set { Set(ref _maxValue, value); }
        }

        /// <summary>
        /// The commands are created before the first Update, so they exist even when the initial
        /// archive is null and the grid stays empty.
        /// </summary>
        public ArchiveDataViewModel(BaseArchive archive)
        {
            OpenCommand = new RelayCommand(Open);
            SaveCommand = new RelayCommand(Save);
            ReadArchiveCommand = new RelayCommand(ReadArchive);
            LoadingRowCommand = new RelayCommand<DataGridRowEventArgs>(LoadingRow);
            TitleClickCommand = new RelayCommand(TitleClicked);
            Update(archive);
        }

        private void TitleClicked()
        {
            // Toggles the archive panel between collapsed and visible; any other state, such as
            // Hidden, becomes Collapsed.
            ArchiveVisibility = _archiveVisibility == Visibility.Collapsed
                   ? Visibility.Visible
                   : Visibility.Collapsed;
        }

        private void LoadingRow(DataGridRowEventArgs e)
        {
            // The first column of the grid holds the unit name used as the color key; rows whose
            // first cell is not a string keep their default background.
            var name = ((DataRowView)e.Row.DataContext).Row.ItemArray[0] as string;
            if (name == null) return;
            var color = _colors[name];
            e.Row.Background = color;
        }

        /// <summary>
        /// Example: scroll.Value 0.5 with _unitCount 24 and ColumnsOnScreen 6 gives MinValue 12 and
        /// MaxValue 18.
        /// </summary>
        private void Move(ScrollInfo scroll)
        {
            if (scroll == null) return;
            MinValue = scroll.Value * _unitCount;
            MaxValue = MinValue + scroll.ColumnsOnScreen;

        }

        public void Update(Response<BaseArchive> archiveResponse)
        {
            // Only successful responses are applied; a failed response is dropped without any
            // status message. The work goes to a task, and the private Update moves the UI changes
            // back to the dispatcher.
            if (archiveResponse.IsOk)
            {

                new Task(() => 
                {
                    Update(archiveResponse.Value);
                }).Start();
            }
        }

        /// <summary>
        /// The suggested name joins Title, the current serial (or "NoSerial ") and the time with a
        /// 12-hour "hh" format, then the date. Unlike Open, the chosen folder is not written back
        /// to the settings.
        /// </summary>
        private void Save()
        {
            if (_lastMeterInfo == null) return;
            var saveFile = new SaveFileDialog
            {
                InitialDirectory = JournalsSettings.Default.FilePath,
                FileName = $"{Title} {DlmsManager.Instance.CurrentSerial ?? "NoSerial "}{DateTime.Now:hh-mm-ss dd-MM-yy}",
                DefaultExt = ".csv",
                Filter = "(.csv)|*.csv"
            };
            if (saveFile.ShowDialog() != true) return;
            var path = saveFile.FileName;
            WriteTableToCSV(path);
        }

        private void Open()
        {
            var openFile = new OpenFileDialog { InitialDirectory = JournalsSettings.Default.FilePath };
            if (openFile.ShowDialog() != true) return;
            var path = openFile.FileName;
            // The chosen folder is saved to the settings before parsing, so it is remembered even
            // if the load then fails.
            JournalsSettings.Default.FilePath = new System.IO.FileInfo ( path ).Directory?.FullName;
            JournalsSettings.Default.Save();
            try
            {
                var meter = ReadCSV(path);
                // A null result means ReadCSV rejected the archive type and has already posted its
                // own status, so no success message is shown.
                if (meter == null)
                {
                    return;
                }

                Update(meter);
                StatusPanelHelper.UpdateStatus("Файл загружен успешно");

            }
            catch (Exception e)
            {
                StatusPanelHelper.UpdateStatus("Ошибка открытия файла");
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Expected layout: three header rows for the meter, one row with the archive type in its
        /// second cell, one row of dates, and then one row per unit holding a name followed by its
        /// values. Pop is used to take the leading rows so the loop sees only unit rows.
        /// </summary>
        private BaseArchive ReadCSV(string filename)
        {
            
            var data = CsvReader.ReadCSV(filename, ';');
            
            var headers = data.Pop(3);
            foreach (var header in headers)
            {
                // Only the first two cells of each header row are kept for ArchiveMeterInfo.Parse.
                // A row with fewer than two cells gives RemoveRange a negative count, which
                // throws.
                header.RemoveRange(2, header.Count - 2);
            }
            var meterInfo = ArchiveMeterInfo.Parse(headers);

            
            var time = data.Pop(1).First();
            var archive = new CsvArchive()
            {
                MeterInfo = meterInfo,
                Units = new List<CsvArchiveUnit>(),
                ArchiveType = time[1]
            };

            var dates = data.Pop(1).First();
            foreach (var idata in data)
            {
                var name = idata.First();
                var records = new List<ArchiveRecord>();
                // Column 0 is the unit name, so values start at index 1 and pair with dates[i] by
                // position. A dates row shorter than a unit row throws an index error; values are
                // parsed with a fraction setting of 6.
                for (var i = 1; i < idata.Count; i++)
                    records.Add(new ArchiveRecord(DateTime.Parse(dates[i]),FractionalNumber.Parse(idata[i],6)));
                archive.Units.Add(new CsvArchiveUnit()
                {
                    Title = name,
                    Records = records.ToArray()
                });
            }

            // The file's type cell must equal this view model's Title, so a file holding a
            // different archive kind is refused after it has been fully parsed.
            if (archive.ArchiveType != Title)
            {
                StatusPanelHelper.UpdateStatus("Неверный тип архива");
                return null;
            }

            // The meter instance chosen from the parsed header info converts the generic CSV
            // archive into its own archive type.
            return DlmsManager.Instance.GetMeterInstance(meterInfo).ParseArchiveCsv(archive);
        }

        /// <summary>
        /// Output rows are the meter info table, the archive-type row that ReadCSV checks, a header
        /// row with an empty first cell followed by each caption as "TopLine DownLine", and then
        /// every grid row as text. Any exception is reduced to a status message.
        /// </summary>
        private void WriteTableToCSV(string filename)
        {
            try
            {
                int colCount = Data.Table.Columns.Count;
                var writer = _lastMeterInfo.GetTable();
                writer.Add(new List<string>{"Тип архива",Title});
                var head = new List<string> {""};
                head.AddRange(new List<string>(Captions.Select(
                    caption => $"{caption.Value.TopLine} {caption.Value.DownLine}")));
                writer.Add(head);
                foreach (DataRow row in Data.Table.Rows)
                {
                    var writterRow = new List<string>();
                    for (int i = 0; i < colCount; i++)
                    {
                        writterRow.Add(row[i].ToString());
                    }
                    writer.Add(writterRow);
                }

                var csvFile = new CsvWritter(filename);
                csvFile.CreateCSV(writer, ";");
                StatusPanelHelper.UpdateStatus("Запись завершена");
            }
            catch (Exception)
            {
                StatusPanelHelper.UpdateStatus("Ошибка при записи");
            }

        }



        /// <summary>
        /// The meter info is stored right away on the calling thread, while everything that sets
        /// bound properties or creates WPF objects (brushes, bindings, series) runs through the
        /// dispatcher.
        /// </summary>
        private void Update(BaseArchive archive)
        {

            if (archive == null) return;
            _lastMeterInfo = archive.MeterInfo;
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                MinValue = 0;
                MaxValue = 1;
                // Color strings are converted with BrushConverter. Duplicate names make
                // ToDictionary throw, and an unrecognized color string fails in ConvertFrom.
                _colors = archive.GetColors().ToDictionary(
                    pair => pair.Key,
                    pair => (SolidColorBrush)(new BrushConverter()).ConvertFrom(pair.Value));
                _unitCount = archive.UnitCount;
                // Each inner array is one grid column: element 0 is its name and the rest are its
                // cells. Example: [["Name","a","b"],["Day1","1","2"]] gives columns Name and Day1
                // and the rows (a,1) and (b,2).
                var table = archive.GetCells();
                Title = archive.Title;
                Chart = new NewChartModel(archive);
                Captions = archive.GetCaptions();
                var dtable = new DataTable();
                foreach (var rowName in table)
                {
                    // DataTable rejects duplicate column names, so the archive must supply
                    // distinct first cells.
                    dtable.Columns.Add(new DataColumn(rowName.First(), typeof(string))
                    {
                        ReadOnly = true,
                        Unique = false
                    });
                }
                if (table.Length != 0)
                {
                    // The row count comes from the first column's length minus its name; a shorter
                    // column throws an index error while a row is being built.
                    for (var i = 1; i < table.First().Length; i++)
                    {
                        var row = dtable.NewRow();
                        row.ItemArray = table.Select(rv => rv[i]).ToArray();
                        dtable.Rows.Add(row);
                    }
                }

                Data = dtable.AsDataView();

            });
        }



    }

    public class MonthArchiveDataViewModel : ArchiveDataViewModel
    {
        public MonthArchiveDataViewModel(BaseArchive archive) : base(archive)
        {
        }

        /// <summary>
        /// With NeedReadAll set, both bounds are passed as null in place of StartTime and EndTime;
        /// the result comes back through the public Update.
        /// </summary>
        public override void ReadArchive()
        {
            if (NeedReadAll)
                DlmsManager.Instance.ReadMonthProfile(null, null, Update);
            else
                DlmsManager.Instance.ReadMonthProfile(StartTime, EndTime, Update);
        }
    }

    public class DayArchiveDataViewModel : ArchiveDataViewModel
    {
        public DayArchiveDataViewModel(BaseArchive archive) : base(archive)
        {
        }

        /// <summary>
        /// Same pattern as the month view model, but it reads the day profile.
        /// </summary>
        public override void ReadArchive()
        {
            if (NeedReadAll)
                DlmsManager.Instance.ReadDayProfile(null, null,Update);
            else
                DlmsManager.Instance.ReadDayProfile(StartTime, EndTime, Update);
        }
    }

    public class CurrentArchiveDataViewModel : ArchiveDataViewModel
    {
        public CurrentArchiveDataViewModel(BaseArchive archive) : base(archive)
        {
        }

        /// <summary>
        /// Same pattern, but it reads the load profile.
        /// </summary>
        public override void ReadArchive()
        {
            if (NeedReadAll)
                DlmsManager.Instance.ReadLoadProfile(null, null, Update);
            else
                DlmsManager.Instance.ReadLoadProfile(StartTime, EndTime, Update);
        }
    }

    public class HourArchiveDataViewModel : ArchiveDataViewModel
    {
        public HourArchiveDataViewModel(BaseArchive archive) : base(archive)
        {
        }

        /// <summary>
        /// Same pattern, but it reads the hour profile.
        /// </summary>
        public override void ReadArchive()
        {
            if (NeedReadAll)
                DlmsManager.Instance.ReadHourProfile(null, null, Update);
            else
                DlmsManager.Instance.ReadHourProfile(StartTime, EndTime, Update);
        }
    }

    public class YearArchiveDataViewModel : ArchiveDataViewModel
    {
        public YearArchiveDataViewModel(BaseArchive archive) : base(archive)
        {
        }

        /// <summary>
        /// Same pattern, but it reads the year profile.
        /// </summary>
        public override void ReadArchive()
        {
            if (NeedReadAll)
                DlmsManager.Instance.ReadYearProfile(null, null, Update);
            else
                DlmsManager.Instance.ReadYearProfile(StartTime, EndTime, Update);
        }
    }

    /// <summary>
    /// Builds one series and one toggle item per normalized unit whose chart type is Column or
    /// Line; units of any other type get neither.
    /// </summary>
    public class NewChartModel
    {
        
        public SeriesCollection Series { get; }
        public ObservableCollection<VisibilityChartItem> VisibilityList { get; } = new ObservableCollection<VisibilityChartItem>();

        public NewChartModel(BaseArchive archive)
        {
            var seriesList = new List<LiveCharts.Definitions.Series.ISeriesView>();
            var archiveUnits = archive.GetNormalized();

            foreach (var chartUnit in archiveUnits)
            {
                switch (chartUnit.ChartType)
                {
                    case ArchiveChartType.Column:
                        
                        // The legend shows only the part of the unit title before the first space.
                        var visibiity3 = new VisibilityChartItem()
                        {
                            Title = chartUnit.Title.Split(' ').First(),
                            Color = (SolidColorBrush)(new BrushConverter()).ConvertFrom(chartUnit.Color)
                        };
                        var columnSeries = new ColumnSeries()
                        {
                            Values =
                                new ChartValues<ArchiveChartUnit>(
                                    chartUnit.Records.Select((t, i) =>
                                        new ArchiveChartUnit(t, i))),
                            ColumnPadding = 0,
                            DataLabels = false,
                            Fill = (SolidColorBrush)(new BrushConverter()).ConvertFrom(chartUnit.Color),
                        };

                        // Binding the series' Visibility to the toggle item's ChartVisibility lets
                        // a checkbox hide or show the series without rebuilding the chart.
                        var visBinding3 = new Binding("ChartVisibility") { Source = visibiity3 };
                        columnSeries.SetBinding(UIElement.VisibilityProperty, visBinding3);


                        seriesList.Add(columnSeries);
                        VisibilityList.Add(visibiity3);
                        
                        break;
                    case ArchiveChartType.Line:

                        var visibiity2 = new VisibilityChartItem()
                        {
                            Title = chartUnit.Title.Split(' ').First(),
                            Color = (SolidColorBrush)(new BrushConverter()).ConvertFrom(chartUnit.Color)
                        };
                        // The unit's position in the normalized list is passed to each line point
                        // as a third argument; column points are built without it.
                        var index = archiveUnits.IndexOf(chartUnit);
                        var lineSeries = new LineSeries()
                        {
                            Values =
                                new ChartValues<ArchiveChartUnit>(
                                    chartUnit.Records.Select((t, i) =>
                                        new ArchiveChartUnit(t, i, index))),
                            PointGeometry = null,
                            PointGeometrySize = 0.0,
                            LineSmoothness = 0,
                            DataLabels = false,
                            Fill = new SolidColorBrush(
  Color.FromArgb(0, 0, 0, 0)),
                            Stroke = (SolidColorBrush)(new BrushConverter()).ConvertFrom(chartUnit.Color)

                        };

                        var visBinding2 = new Binding("ChartVisibility") { Source = visibiity2 };
                        lineSeries.SetBinding(UIElement.VisibilityProperty, visBinding2);
                        
                        seriesList.Add(lineSeries);
                        VisibilityList.Add(visibiity2);
                        break;
                    
                }
            }
            // Both series kinds share this mapper: the X axis is the record's index and the Y axis
            // is its value.
            var mapper2 = Mappers.Xy<ArchiveChartUnit>()
               .X(dayModel => dayModel.Index)
               .Y(dayModel => dayModel.Value);
            Series = new SeriesCollection(mapper2);
            Series.AddRange(seriesList);
        }
    }

    /// <summary>
    /// Setting IsChecked drives ChartVisibility, but setting ChartVisibility directly does not
    /// change IsChecked.
    /// </summary>
    public class VisibilityChartItem: ObservableObject
    {
        /// <summary>
        /// The enum's default value is Visible, which matches IsChecked starting as true.
        /// </summary>
        private Visibility _chartVisibility;
        private bool _isChecked = true;

        public Visibility ChartVisibility
        {
            get => _chartVisibility;
            set => Set(ref _chartVisibility, value);
        }

        public string Title { get; set; }

        public SolidColorBrush Color { get; set; }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                Set(ref _isChecked, value);
                ChartVisibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
