/*
 * Shows a meter's event journals as a date-grouped grid and an event chart, with panels for event
 * counts, last dates, durations and current states, and saves or loads the journal table as CSV or
 * XLS. Journals come in either from the meter through UpdateProfiles or from a file through Open.
 * Both paths set _rawData and _lastMeterInfo together and then call Update, which rebuilds
 * DataGridModel with GetGrid and creates a new ProfileChartViewModel on the UI thread. Save writes
 * the current grid rows under a header taken from _lastMeterInfo. The date text format "d/M/yy
 * HH:mm:ss" is shared by GetGrid, ReadCSV and SelectedItem, so they must stay in step.
 */
using System.IO;
using System.Windows;
using Meter_Config.Managers;
using Meter_Config.Models.CSV;
using Meter_Config.Models.Journals.Shared;
using Meter_Config.Properties;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using MainWindowLib;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using static DLMSClient.Net.BaseTypes.AppTranslator;
using DLMSClient.Net.DlmsEventsProfiles;
using DLMSClient.Net.MeterVariants;
using System;

namespace Meter_Config.ViewModel
{
    public class JournalsViewModel : BaseVM
    {
        #region public getters&setters
        // tables
        public DataView DataGridModel
        {
            // Replaced as a whole by Update on each refresh rather than edited row by row.
            get => _dataGridModel;
            set => Set(ref _dataGridModel, value);
        }

        public DataRowView SelectedItem
        {
            get => _selectedItem;
            set
            {
                // The selection is stored before the chart sync, so it changes even when the steps
                // below fail.
                Set(ref _selectedItem, value);
                try
                {
                    // Column 0 holds the date text written by GetGrid. With a null provider, both
                    // that ToString and this ParseExact use the current culture's separator, so
                    // "5/3/24 14:07:09" parses back to 5 March, year 24, 14:07:09.
                    var result = value.Row.ItemArray[0] as string;
                    var dateTime = DateTime.ParseExact(result, "d/M/yy HH:mm:ss", null);
                    // Moves the chart to the time of the row the user picked.
                    ResultChart.SelectedDate = dateTime;
                }
                catch (Exception ex)
                {
                    // A null selection (cleared grid) or an unparsable cell lands here; the chart
                    // keeps its previous date.
                    Console.WriteLine(ex);
                }
            }
        }
        // stats translated

        public string MetersTitle => (string)AllTranslatedContent["Счетчики :"][LanguageKey];

        /// <summary>
        /// Each title looks up its key text in AllTranslatedContent for the current LanguageKey and
        /// casts the entry to string; it is recomputed on every get.
        /// </summary>
        public string UpdateMetersTitle => (string)AllTranslatedContent["Обновить счетчики"][LanguageKey];

        public string LastEventDatesTitle => (string)AllTranslatedContent["Даты последних событий :"][LanguageKey];

        public string UpdateLastEventDatesTitle => (string)AllTranslatedContent["Обновить даты последних событий"][LanguageKey];

        public string EventsDurationsTitle => (string)AllTranslatedContent["Продолжительность событий :"][LanguageKey];

        public string UpdateEventsDurationsTitle => (string)AllTranslatedContent["Обновить продолжительность событий"][LanguageKey];

        public string CurrentStateTitle => (string)AllTranslatedContent["Текущие состояния:"][LanguageKey];

        public string UpdateCurrentStateTitle => (string)AllTranslatedContent["Обновить текущие состояния"][LanguageKey];

        public LastDatesModel Dates
        {
            get => _dates;
            set
            {
                // The statistics models start as empty instances, so bindings have a target before
                // the first read; DlmsManager callbacks replace them whole.
                Set(ref _dates, value);
            }
        }

        public CurrentMeterState MeterStates
        {
            get => _currentStates;
            set => Set(ref _currentStates, value);
        }

        public CountersModel Counters
        {
            get => _counters;
            set => Set(ref _counters, value);
        }

        public EventsDuration Durations
        {
            get => _durations;
            set => Set(ref _durations, value);
        }

        // expanders
        public System.Windows.Visibility JournalsVisibility
        {
            get => _journalsVisibility;
            // The journals and counters expander sections both start Collapsed.
            set => Set(ref _journalsVisibility, value);
        }

        public RelayCommand JournalsExpanerCommand { get; set; }

        public System.Windows.Visibility CountersVisibility
        {
            get => _countersVisibility;
            set => Set(ref _countersVisibility, value);
        }

        public RelayCommand CounterExpanerCommand { get; set; }

        // journals visibility editor
        public JournalListViewModel JournalListModel { get; set; } = new JournalListViewModel(false);

        public JournalVisibilitySelectorViewModel EventEditorModel
        {
            get => _eventEditorModel;
            // Built in the constructor with Update as its callback, so changing which events are
            // shown rebuilds the grid and chart.
            set => Set(ref _eventEditorModel, value);
        }

        public RelayCommand EditModeCommand { get; private set; }

        public string JournalsTitle => (string)AllTranslatedContent["Журналы"][LanguageKey];

        public string OpenFileTitle => (string)AllTranslatedContent["Открыть из файла"][LanguageKey];

        public string SaveFileTitle => (string)AllTranslatedContent["Сохранить в файл"][LanguageKey];

        public string UpdateJournalsTitle => (string)AllTranslatedContent["Обновить журналы"][LanguageKey];

        public string JournalListReadingTitle => (string)AllTranslatedContent["Список журналов для чтения:"][LanguageKey];

        public string EventGraphTitle => (string)AllTranslatedContent["График событий:"][LanguageKey];

        public string SelectEventsForGraphTitle => (string)AllTranslatedContent["Выбор событий для отображения на графике"][LanguageKey];

        public string ChangeJournalDisplayTitle => (string)AllTranslatedContent["Изменить отображение журналов"][LanguageKey];

        public string GraphStartFromDateTitle => (string)AllTranslatedContent["График начинается с даты:"][LanguageKey];

        public string ApplyTitle => (string)AllTranslatedContent["Применить"][LanguageKey];

        public string ScalerTitle => (string)AllTranslatedContent["Масштаб:"][LanguageKey];
        public string StatisticDataTitle => (string)AllTranslatedContent["Статистические данные"][LanguageKey];

        /// <summary>
        /// Uses the GetTranslatedString helper instead of indexing the table directly.
        /// </summary>
        public string SaveToXLSTitle => GetTranslatedString("Сохранять в XLS");

        public ProfileChartViewModel ResultChart
        {
            get => _resultChart;
            set => Set(ref _resultChart, value);
        }

        public RelayCommand UpdateDuration { get; set; }
        public RelayCommand UpdateCounters { get; }
        public RelayCommand UpdateStates { get; }
        public RelayCommand SaveToCSV { get; }
        public RelayCommand OpenCSV { get; }
        public RelayCommand UpdateAll { get; }
        public RelayCommand UpdateDates { get; }

        public Visibility GraphWarningVisibility
        {
            get => _graphWarningVisibility;
            set => Set(ref _graphWarningVisibility, value);
        }
        public bool IsXls
        {
            get => _isXls;
            // Picks the format Save uses: XLS when true, CSV otherwise.
            set => Set(ref _isXls, value);
        }
        #endregion
        #region private members
        private DataView _dataGridModel;
        private DataRowView _selectedItem;
        private CountersModel _counters = new CountersModel();
        private CurrentMeterState _currentStates = new CurrentMeterState();
        private System.Windows.Visibility _countersVisibility = System.Windows.Visibility.Collapsed;
        private LastDatesModel _dates = new LastDatesModel();
        private EventsDuration _durations = new EventsDuration();
        private JournalVisibilitySelectorViewModel _eventEditorModel;
        private Visibility _graphWarningVisibility = Visibility.Collapsed;

        private Visibility _journalsVisibility = Visibility.Collapsed;
        /// <summary>
        /// Journals from the last meter read or opened file; null after a failed meter read, and
        /// Update substitutes an empty array.
        /// </summary>
        private BaseJournalProfile[] _rawData;


        /// <summary>
        /// Starts with no data until the first Update replaces it.
        /// </summary>
        private ProfileChartViewModel _resultChart = new ProfileChartViewModel(null, null);
        /// <summary>
        /// Meter header used for saving; Save does nothing while this is null.
        /// </summary>
        private ProfileMeterInfo _lastMeterInfo;
        private bool _isXls = false;
        #endregion
        public JournalsViewModel()
        {

            // Passing Update lets the editor trigger a full refresh of the grid and chart.
            EventEditorModel = new JournalVisibilitySelectorViewModel(Update);
            EditModeCommand = new RelayCommand(() => EventEditorModel?.ShowEditor());
            // Each statistics command asks DlmsManager for one kind of data and assigns the model
            // its callback returns to the bound property.
            UpdateDuration = new RelayCommand(() =>
                DlmsManager.Instance.GetEventsDurations(durationResponse => Durations = durationResponse));
            UpdateCounters = new RelayCommand(() =>
            {
                DlmsManager.Instance.GetCountOfEvents(counters =>
                Counters = counters);
            });
            UpdateStates = new RelayCommand(() =>
            {
                DlmsManager.Instance.GetCurrentMeterState(states =>
                    {
                        MeterStates = states;
                    }
                );
            });
            CounterExpanerCommand = new RelayCommand(() =>
            {
                // Toggles between Collapsed and Visible; any other value (Hidden) becomes
                // Collapsed.
                CountersVisibility = CountersVisibility == System.Windows.Visibility.Collapsed ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            });
            JournalsExpanerCommand = new RelayCommand(() =>
            {
                JournalsVisibility = JournalsVisibility == System.Windows.Visibility.Collapsed ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            });
            // The update-all command reads the journals themselves, not the statistics panels.
            UpdateAll = new RelayCommand(UpdateProfiles);
            UpdateDates = new RelayCommand(() =>
            {
                DlmsManager.Instance.GetDatesOfEvents(model =>
                    Dates = model
                );
            });
            SaveToCSV = new RelayCommand(Save);
            OpenCSV = new RelayCommand(Open);

            // With _rawData still null, this builds an empty two-column grid and a chart with no
            // data.
            Update();
        }

        void Save()
        {
            // Both writers need the header rows from _lastMeterInfo, so saving is skipped until
            // journals have been read or opened.
            if (_lastMeterInfo == null) { return; }
            Microsoft.Win32.SaveFileDialog dlg;
            // The two dialogs differ only in extension and filter; the suggested name combines the
            // serial (or "NoSerial ") with the current time.
            if (_isXls)
                dlg = new Microsoft.Win32.SaveFileDialog()
                {
                    InitialDirectory = JournalsSettings.Default.FilePath,
                    FileName = " " + (DlmsManager.Instance.CurrentSerial ?? "NoSerial ") + DateTime.Now.ToString("hh-mm-ss dd-MM-yy"),
                    DefaultExt = ".xls",
                    Filter = "(.xls)|*.xls"
                };
            else
                dlg = new Microsoft.Win32.SaveFileDialog()
                {
                    InitialDirectory = JournalsSettings.Default.FilePath,
                    FileName = " " + (DlmsManager.Instance.CurrentSerial ?? "NoSerial ") + DateTime.Now.ToString("hh-mm-ss dd-MM-yy"),
                    DefaultExt = ".csv",
                    Filter = "(.csv)|*.csv"
                };

            // ShowDialog returns bool?, so a false or null result both cancel.
            if (dlg.ShowDialog() != true) { return; }

            // Получаем имя файла.
            var filename = dlg.FileName;
            // Remembers the chosen folder as the starting folder for the next save or open dialog.
            JournalsSettings.Default.FilePath = new FileInfo(filename).Directory?.FullName;
            JournalsSettings.Default.Save();
            // A write failure is shown in the status bar and logged; the remembered folder is
            // already saved by then.
            try
            {
                if (_isXls)
                    WriteTableToXLS(filename);
                else
                    WriteTableToCSV(filename);
            }
            catch (Exception ex)
            {
                StatusPanelHelper.UpdateStatus("Не удалось сохранить файл");
                Console.WriteLine(ex);
            }

        }

        /// <summary>
        /// Open always reads the file as semicolon-separated CSV; the dialog has no filter, and XLS
        /// files are not parsed here.
        /// </summary>
        void Open()
        {
            Microsoft.Win32.OpenFileDialog dlg;


            dlg = new Microsoft.Win32.OpenFileDialog()
            {
                InitialDirectory = JournalsSettings.Default.FilePath,
            };


            if (dlg.ShowDialog() != true) { return; }

            // Получаем имя файла.
            var filename = dlg.FileName;
            JournalsSettings.Default.FilePath = new FileInfo(filename).Directory?.FullName;
            JournalsSettings.Default.Save();
            try
            {
                var parsedData = ReadCSV(filename);
                // State changes only after parsing succeeds, so a failed open keeps the previously
                // shown journals.
                _rawData = parsedData.Profiles;
                _lastMeterInfo = parsedData.MeterInfo;
                Update();
            }
            catch (Exception ex)
            {
                StatusPanelHelper.UpdateStatus("Ошибка открытия файла");
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// Reads the journals selected in JournalListModel. On failure both fields are cleared,
        /// which empties the grid and blocks Save.
        /// </summary>
        void UpdateProfiles()
        {
            DlmsManager.Instance.GetAllJournals(JournalListModel.GetModes(), journalsResponse =>
              {
                  if (journalsResponse.IsOk)
                  {

                      this._rawData = journalsResponse.Profiles;
                      _lastMeterInfo = journalsResponse.MeterInfo;
                  }
                  else
                  {
                      this._rawData = null;
                      _lastMeterInfo = null;
                  }
                  // Runs inside the callback; Update itself moves the chart creation onto the UI
                  // thread.
                  this.Update();
              });
        }

        /// <summary>
        /// Reads back the layout WriteTableToCSV produces: the first three records go to
        /// ProfileMeterInfo.Parse, one record of column captions is dropped, and each remaining
        /// record becomes one CsvProfile.
        /// </summary>
        ProfileReadResponse ReadCSV(string filename)
        {
            var records = CsvReader.ReadCSV(filename, ';');
            var headerList = records.Pop(3); // miss header
            var parsedMeterInfo = ProfileMeterInfo.Parse(headerList);
            records.Pop(1); // miss table header
            List<CsvProfile> csvProfiles = new List<CsvProfile>();
            foreach (var record in records)
            {
                // The first field is the date in the grid format. The last field holds the events
                // joined with ●; for example, "●A\r\n●B\r\n" splits into "A\r\n" and "B\r\n", with
                // the empty leading piece dropped and the line breaks kept.
                var date = DateTime.ParseExact(record.First(), "d/M/yy HH:mm:ss", null);
                var eventsStrings = record.Last().Split(new[] { '●' }).Where(str => !str.Equals(string.Empty));
                csvProfiles.Add(new CsvProfile()
                {
                    Date = date,
                    EventsStrings = eventsStrings.ToList()
                });
            }

            // The meter variant chosen from the parsed header turns the text events back into
            // journal profiles.
            ProfileReadResponse profileReadResponse = new ProfileReadResponse(false)
            {
                MeterInfo = parsedMeterInfo,
                Profiles = DlmsManager.Instance.GetMeterInstance(parsedMeterInfo).ParseProfileCsv(csvProfiles)
            };
            return profileReadResponse;
        }





        /// <summary>
        /// Записываем таблицу в CSV
        /// </summary>
        void WriteTableToCSV(string filename)
        {
            // Copies every grid column as text (GetGrid creates two) under the meter header rows
            // and the caption row.
            int countColumn = this.DataGridModel.Table.Columns.Count;


            // Rows go in this order: the meter info rows from GetTable, then the caption row, then
            // the data rows, which ReadCSV expects when reading the file back.
            var table = _lastMeterInfo.GetTable();
            table.Add(_tableHeader);

            foreach (DataRow row in DataGridModel.Table.Rows)
            {
                List<string> rowList = new List<string>();
                for (var i = 0; i < countColumn; i++)
                {
                    rowList.Add(row[i].ToString());
                }
                table.Add(rowList);
            }
            var csvWriter = new CsvWritter(filename);
            csvWriter.CreateCSV(table, ";");
        }

        /// <summary>
        /// Fills a copy of the embedded XLS template: meter info goes into column B of the top
        /// rows, and journal rows go below it.
        /// </summary>
        void WriteTableToXLS(string filename)
        {

            // Создаем временное хранилище
            MemoryStream ms = new MemoryStream();
            MemoryStream stream1 = new MemoryStream(Resources.EventProfileTemplate);
            HSSFWorkbook hssfwb1 = new HSSFWorkbook(stream1);
            // The workbook reads the template while it is constructed, so the source stream can be
            // released here.
            stream1.Dispose();
            // Инициализируем лист watchSheet
            ISheet watchSheet = hssfwb1.GetSheet("Лист1");
            // Считаем количество столбцов
            int countColumn = this.DataGridModel.Table.Columns.Count;

            var infoList = _lastMeterInfo.GetXlsTable();

            for (int rowIdx = 0; rowIdx < infoList.Count; rowIdx++)
            {
                // GetRow returns the template's existing row, so the template needs a row for each
                // info line.
                IRow oldRows = watchSheet.GetRow(rowIdx);
                var newCell = oldRows.CreateCell(1);
                newCell.SetCellValue(infoList[rowIdx]);
            }

            // Data starts at zero-based row 5, below the info block. Only the date and event
            // columns are written.
            int watchHash = 5;
            foreach (DataRow row in this.DataGridModel.Table.Rows)
            {
                //добавляем строку
                IRow rowSheet = watchSheet.CreateRow(watchHash);
                watchHash += 1;
                var NpoiCell = rowSheet.CreateCell(0);
                NpoiCell.SetCellValue(row[0].ToString());
                NpoiCell = rowSheet.CreateCell(1);
                NpoiCell.SetCellValue(row[1].ToString());
            }
            // The workbook is written to memory first and then to the file as one byte array.
            hssfwb1.Write(ms);
            ms.Position = 0;
            hssfwb1.Close();

            // Сохраняем
            File.WriteAllBytes(filename, ms.ToArray());

        }




        /// <summary>
        /// A new list is built on each access, so adding it to a table never shares one instance.
        /// </summary>
        List<string> _tableHeader => new List<string>()
        {
            _dateCaption, _caption
        };
        private string _caption = "События";
        /// <summary>
        /// The same captions name the DataTable columns in GetGrid and head the CSV table.
        /// </summary>
        private string _dateCaption = "Дата ̷ Время";


        /// <summary>
        /// Flattens every unit of every group of every profile and sorts the units by Time. Units
        /// with the same Time are merged into one row. For example, A at 10:00, B at 10:00 and C at
        /// 10:05 give two rows: "●A\n●B\n" and "●C\n". OrderBy is stable, so units with equal times
        /// keep their source order.
        /// </summary>
        public DataView GetGrid(BaseJournalProfile[] rawData)
        {
            DataTable dataTable = new DataTable();
            DataColumn worksheetColumn;
            DataRow myDataRow;

            // Создаём столбец с датой и ставим ему тип string
            worksheetColumn = new DataColumn
            {
                DataType = typeof(string),
                ColumnName = _dateCaption
            };
            dataTable.Columns.Add(worksheetColumn);

            // Создаём столбец события и ставим тип string
            worksheetColumn = new DataColumn
            {
                DataType = typeof(string),
                ColumnName = _caption,
                ReadOnly = true,
                Unique = false
            };
            dataTable.Columns.Add(worksheetColumn);

            // в цикле foreach проходим по всем профилям
            // склеиваем группы в один большой массив, делаем OrderBy и представляем
            // в виде массива
            var tableData = rawData.SelectMany(data => data.Groups.SelectMany(group => group.Units))
                .OrderBy(unit => unit.Time).ToArray();


            // прогоняем массив
            for (int i = 0; i < tableData.Count();)
            {
                // i only advances inside the do-while. The first pass always matches element
                // itself, so every row consumes at least one unit.
                myDataRow = dataTable.NewRow();
                // забираем элемент по индексу
                var element = tableData[i];
                // This format must match the ParseExact calls in ReadCSV and SelectedItem.
                List<object> rowList = new List<object>() { element.Time.ToString("d/M/yy HH:mm:ss") };

                string eventString = "";
                do
                {
                    // если текущая дата равна времени события
                    if (tableData[i].Time.Equals(element.Time))
                    {
                        //добавляем описание события
                        eventString = eventString + "●" + tableData[i].Description + Environment.NewLine;
                    }
                    else { break; }
                    i++;
                } while (i < tableData.Count());
                // если массив закончился, то не выходим за пределы массива
                rowList.Add(eventString);


                // A row that cannot be added is skipped, and the remaining rows still go in.
                try
                {
                    myDataRow.ItemArray = rowList.ToArray();
                    dataTable.Rows.Add(myDataRow);



                }
                catch (Exception)
                {
                }
            }

            // Returned as a view of the new table; Update assigns it to DataGridModel.
            DataView dataView = dataTable.AsDataView();
            return dataView;
        }

        public void Update()
        {
            try
            {
                // The grid is rebuilt on the calling thread; the empty-array fallback lets
                // GetGrid's SelectMany run when nothing has been read.
                DataGridModel = GetGrid(_rawData ?? new BaseJournalProfile[0]);

                // The chart is built on the UI thread with the event selection current at that
                // moment. _rawData may be null here, matching the initial chart.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    ProfileChartViewModel resultChart = new ProfileChartViewModel(_rawData, EventEditorModel.GetData());

                    ResultChart = resultChart;
                });
            }
            catch (Exception ex)
            {
                // Any failure in the grid rebuild is logged, and the previous grid and chart stay
                // in place.
                Console.WriteLine(ex);
            }
        }


    }
}
