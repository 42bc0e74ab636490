/*
 * View model for a meter's clock page. It shows the PC or meter time, reads the meter's clock and
 * time zone through DlmsManager, and writes the clock in one of two ways: an absolute time with or
 * without a time zone ("hard"), or a signed offset ("soft"). It also reads and writes the
 * seasonal-time flag. Commands call DlmsManager asynchronously and apply results in callbacks. A
 * 500 ms timer keeps CurrentTime on the PC clock only while SyncTime is on. Page state is kept
 * through JSON serialization and RestoreState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using Gurux.DLMS;
using Meter_Config.Managers;
using MessageBox = System.Windows.MessageBox;
using Newtonsoft.Json;

namespace Meter_Config.ViewModel
{
    /// <summary>
    /// OptOut serializes every public member unless it is marked JsonIgnore, which is why the
    /// commands below carry that attribute.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class TimeControlViewModel : BaseVM, IRestorablePage
    {
        public string TimezoneDescription
        {
            get { return _timezoneDescription; }
            set
            {
                // Skipping equal values avoids raising PropertyChanged when nothing changed.
                if (value == _timezoneDescription)
                {
                    return;
                }
                _timezoneDescription = value;
                RaisePropertyChanged("TimezoneDescription");
            }
        }
        /// <summary>
        /// The timer runs from construction onward but does nothing until SyncTime attaches
        /// OnTimerOnTick to Tick.
        /// </summary>
        readonly DispatcherTimer _timer = new DispatcherTimer();
        public int TimeZoneIntValue
        {
            get { return _timeZoneIntValue; }
            set
            {
                if (value == _timeZoneIntValue)
                {
                    return;
                }
                _timeZoneIntValue = value;
                RaisePropertyChanged("TimeZoneIntValue");
            }
        }

        #region STRINGS

        public string TimeSettingTitle
        {
            get
            {                
                return AppTranslator.GetTranslatedString("Настройка времени:");
            }
        }
        public string ReadTimeFromDeviceTitle
        {
            get
            {
                return AppTranslator.GetTranslatedString("Считать время из прибора");
            }
        }
        public string MeterTimeTitle
        {
            get
            {
                return AppTranslator.GetTranslatedString("Время счетчика:");
            }
        }
        public string HardTimeCorrectionTitle
        {
            get
            {
                return AppTranslator.GetTranslatedString("Жесткая коррекция времени:");
            }
        }
        public string HardCorrectionTitle
        {
            get
            {
                return AppTranslator.GetTranslatedString("Жесткая коррекция");
            }
        }
        public string SyncWithPCTitle
        {
            get
            {
                return AppTranslator.GetTranslatedString("Синхронизировать с ПК");
            }
        }
        public string TimeZoneMinTitle
        {
            get
            {
                return AppTranslator.GetTranslatedString("Часовой пояс, минут:");
            }
        }
        public string SoftTimeCorrectionTitle
        {
            get
            {
                return AppTranslator.GetTranslatedString("Мягкая коррекция времени:");
            }
        }
        public string SoftCorrectionTitle
        {
            get
            {
                return AppTranslator.GetTranslatedString("Мягкая коррекция");
            }
        }
        public string DifferencePCTimeMeterTimeTitle
        {
            get
            {
                return AppTranslator.GetTranslatedString("Разница между временем ПК и счетчика:");
            }
        }
        public string MeterTimeOffsetTitle
        {
            get
            {
                return AppTranslator.GetTranslatedString("Смещение времени прибора на");
            }
        }
        public string SecondsTitle
        {
            get
            {
                return AppTranslator.GetTranslatedString("секунд");
            }
        }
        public string OtherTitle
        {
            get
            {
                return AppTranslator.GetTranslatedString("Другое:");
            }
        }
        public string WriteTitle
        {
            get
            {
                return AppTranslator.GetTranslatedString("Записать");
            }
        }
        public string AllowChangeSeasonalTimeTitle
        {
            get
            {
                return AppTranslator.GetTranslatedString("Разрешить переход на сезонное время ?");
            }
        }
        public string ReadFromMeterTitle
        {
            get
            {
                return AppTranslator.GetTranslatedString("Считать из прибора");
            }
        }
        public string WritingModeTitle
        {
            get
            {
                return AppTranslator.GetTranslatedString("Режим записи");
            }
        }

        #endregion
        enum SetClockModes
        {
            Time,
            TimeAndTimezone,
            Timezone              
        }

        /// <summary>
        /// Keys are the translated texts, built once when the type is initialised. The combo box
        /// shows these keys, and WriteHard maps the selected text back to a mode. If two
        /// translations came out identical, the collection initializer would throw on the duplicate
        /// key and the type could not be initialised.
        /// </summary>
        private static Dictionary<string, SetClockModes> _setClockModesDescrption = new Dictionary<string, SetClockModes>()
        {
            { AppTranslator.GetTranslatedString("Установка времени"), SetClockModes.Time},
            { AppTranslator.GetTranslatedString("Установка времени и часового пояса"), SetClockModes.TimeAndTimezone},
            { AppTranslator.GetTranslatedString("Установка часового пояса"), SetClockModes.Timezone}
        };


        public List<string> SetClockModesComboxItems => _setClockModesDescrption.Keys.ToList();

        /// <summary>
        /// Starts on the first key, so a hard write has a mode even if the user never opens the
        /// combo box.
        /// </summary>
        private string _selectedClockMode = _setClockModesDescrption.Keys.First();
        public string SelectedClockMode
        {
            get
            {
                return _selectedClockMode;
            }
            set
            {
                if(value == _selectedClockMode)
                    return;
                _selectedClockMode = value;
                RaisePropertyChanged("SelectedClockMode");
            }
        }

        public TimeControlViewModel()
        {
            UpdateTime = new RelayCommand(Update, false);
            WriteTime = new RelayCommand(WriteHard, false);
            WriteTimeSoft = new RelayCommand(WriteSoft, false);
            ReadSummerTime = new RelayCommand(ReadSummer, false);
            WriteSummerTime = new RelayCommand(WriteSummer, false);
            // Lists system time zones whose base UTC offset, truncated to whole minutes, equals
            // TimeZoneIntValue. For example, 180 matches the zones at UTC+03:00, and their display
            // names are joined one per line. When nothing matches, the description shows a
            // translated notice instead.
            TimeZoneValueChanged = new RelayCommand(() =>
            {
                var timezones = TimeZoneInfo.GetSystemTimeZones()
                    .Where(p => (int)p.BaseUtcOffset.TotalMinutes == this.TimeZoneIntValue).ToList();
                if (timezones.Count == 0)
                {
                    TimezoneDescription = AppTranslator.GetTranslatedString("Отсутствуют подходящие часовые пояса");
                    return;
                }

                TimezoneDescription = string.Join(",\n", timezones.Select(d => d.DisplayName).ToArray());
            });

            // Shows the PC time at once, before the first tick or meter read.
            CurrentTime = DateTime.Now;
            _timer.Interval = TimeSpan.FromMilliseconds(500);
            _timer.Start();
        }
        public DateTime CurrentTime
        {
            get { return _currentTime; }
            set
            {
                Set("CurrentTime", ref _currentTime, value);
            }
        }
        public bool SyncTime
        {
            get { return _syncTime; }
            set
            {
                Set("SyncTime", ref _syncTime, value);
                // The handler is attached or detached only by this setter, so it controls whether
                // CurrentTime follows the PC clock.
                if (value)
                    _timer.Tick += OnTimerOnTick;
                else
                    _timer.Tick -= OnTimerOnTick;

            }
        }

        [JsonIgnore]
        public RelayCommand UpdateTime { get;set; }
        [JsonIgnore]
        public RelayCommand WriteTime { get; set; }
        [JsonIgnore]
        public RelayCommand WriteTimeSoft { get; set; }
        [JsonIgnore]
        public RelayCommand ReadSummerTime { get; set; }
        [JsonIgnore]
        public RelayCommand TimeZoneValueChanged { get; set; }
        [JsonIgnore]
        public RelayCommand WriteSummerTime { get; set; }
        public string TimeDelta
        {
            get { return _timeDelta; }
            set { Set("TimeDelta", ref _timeDelta, value); }
        }
        public int OffsetValue
        {
            get { return _offsetValue; }
            set { Set("OffsetValue", ref  _offsetValue, value); }
        }
        public DateTime MeteterTime
        {
            get { return _meterTime; }
            set { Set("MeteterTime", ref _meterTime, value); }
        }
        public bool IsSummerTimeEnabled
        {
            get
            {
                return _isSummerTimeEnabled;
            }
            set
            {
                Set("IsSummerTimeEnabled", ref _isSummerTimeEnabled, value);
            }
        }


        void Update()
        {
            // The callback receives the meter time and a time zone in minutes. A null zone is
            // shown as 0.
            DlmsManager.Instance.GetClockData((deviceTime, timeZone) =>
            {
                TimeZoneIntValue = timeZone ?? 0;
                // CurrentTime is also set to the meter time so the delta below compares it with
                // the PC clock. While SyncTime is on, the next tick replaces it with PC time
                // within 500 ms.
                CurrentTime = (DateTime)deviceTime;
                MeteterTime = (DateTime)deviceTime;

                // A positive span means the meter is behind the PC.
                var span = DateTime.Now - CurrentTime;

                // Up to five minutes either way, the delta is shown as rounded seconds, e.g. a
                // span of 42.6 s gives "43 с". Beyond that it is shown as days and an unpadded
                // clock, e.g. a span of 1 day 2 h 3 min 4 s gives "1 2:3:4".
                if (Math.Abs(span.TotalSeconds) <= 300)
                    TimeDelta = $"{Math.Round(span.TotalSeconds, 0)} с";
                else
                    TimeDelta = $"{span.Days} {span.Hours}:{span.Minutes}:{span.Seconds}";
            });        
        }
        void WriteSoft()
        {
            // Sends OffsetValue as the soft correction. The completion callback is empty, so
            // nothing on the page changes after the write.
            DlmsManager.Instance.SetClockDataSoft(OffsetValue,
                () =>
                {

                });
        }
        void WriteHard()
        {

           // A null or unknown selection returns without sending anything.
           if (_selectedClockMode == null ||!_setClockModesDescrption.ContainsKey(_selectedClockMode))
                return;

           SetClockModes mode = _setClockModesDescrption[_selectedClockMode];

            switch (mode)
            {
                case SetClockModes.Time:
                    // CurrentTime is read at call time, so it is the PC time when SyncTime is on
                    // and otherwise the last meter or restored value.
                    DlmsManager.Instance.SetClockData(CurrentTime,
                   () =>
                   {

                   });
                    break;
                case SetClockModes.TimeAndTimezone:
                    // The time zone is written first and the clock only in its completion
                    // callback. The 200 ms pause blocks whichever thread runs that callback before
                    // the second request is sent. CurrentTime is read after the pause, not when
                    // the command was issued.
                    DlmsManager.Instance.SetTimeZone(_timeZoneIntValue, () =>
                    {
                        Thread.Sleep(200);
                        DlmsManager.Instance.SetClockData(CurrentTime,
                        () =>
                        {

                        });
                    });
                    break;
                case SetClockModes.Timezone:
                    // Writes only the zone held in the backing field of TimeZoneIntValue; the
                    // clock is left as it is.
                    DlmsManager.Instance.SetTimeZone(_timeZoneIntValue, () =>
                    {

                    });
                    break;
            }

        }
        void WriteSummer()
        {
            // No completion callback is given, so the page does not confirm the write.
            DlmsManager.Instance.SetSummerTime(this.IsSummerTimeEnabled);
        }
        void ReadSummer()
        {
            // If the read fails, IsSummerTimeEnabled keeps its previous value.
            DlmsManager.Instance.GetSummerTime(response =>
            {
                if (response.IsOk)
                {
                    IsSummerTimeEnabled = response.Value;
                }
            });             
        }
        private void OnTimerOnTick(object sender, EventArgs args)
        {
            CurrentTime = DateTime.Now;
        }

        /// <summary>
        /// Copies only meter time, offset, delta, sync flag and current time from another instance.
        /// Time zone, seasonal flag and selected mode keep their current values, and any other
        /// argument type is ignored.
        /// </summary>
        public void RestoreState(object value)
        {
            TimeControlViewModel vm = value as TimeControlViewModel;
            if (vm == null)
                return;
            this.MeteterTime = vm.MeteterTime;
            this.OffsetValue = vm.OffsetValue;
            this.TimeDelta = vm.TimeDelta;
            // Goes through the setter so the tick handler is attached again when the saved state
            // had sync on. Because CurrentTime is assigned after this, the saved time shows until
            // the next tick.
            this.SyncTime = vm.SyncTime;
            this.CurrentTime = vm.CurrentTime;
        }

        string _timeDelta;

        private DateTime _currentTime;
        private DateTime _meterTime;
        private int _offsetValue;
        private bool _syncTime;
        private bool _isSummerTimeEnabled;
        private string _timezoneDescription;
        private int _timeZoneIntValue;
    }
}
