/*
 * Edits a meter tariff schedule made of day profiles, week profiles, seasons and special days,
 * previews it on a one-year calendar, and moves it between JSON files and the meter through
 * DlmsManager. The day model supplies index lists to the week and special-day models, and the week
 * model supplies weeks to the season model, through delegates passed at construction. Each loading
 * path calls Init on all four models and then ApplyDataToCalendar, which draws only when every
 * model passes IsValid. Changing CurrentYear rebuilds the calendar, broadcasts a YearChanged
 * message and draws the schedule again.
 */
using DLMSClient.Net;
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using MainWindowLib;
using Meter_Config.Managers;
using Meter_Config.Models.Tariff.TariffModels;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.IO;

namespace Meter_Config.ViewModel
{
    public class TariffScheduleViewModel : BaseVM
    {
        private int _year = DateTime.Now.Year;
        private DateTime _activationDate = DateTime.Now;
        /// <summary>
        /// Starts with immediate application on, which is why the activation date picker starts
        /// disabled.
        /// </summary>
        private bool _applyTariffNow = true;
        private bool _isActivationDateEnabled = false;
        /// <summary>
        /// In this class it is assigned only by UpdateYear, which replaces it with a new
        /// CalendarModel for each year.
        /// </summary>
        private CalendarModel _calendar;

        private string _temporaryString;


        /// <summary>
        /// Модель добаления расписаний 
        /// </summary>
        public AddDayModel AddDay { get; set; } = new AddDayModel();

        private WeekViewModel _weekModel;

        private SeasonViewModel _seasonModel;

        private SpecialDayViewModel _specialDayViewModel;

        public bool ApplyTariffNow
        {
            get => _applyTariffNow;
            set
            {
                Set(ref _applyTariffNow, value);
                // Turning immediate application on disables the picker and resets the date to now.
                // Turning it off only enables the picker and keeps the current date.
                IsActivationDateEnabled = !value;
                if (value)
                    ActivationDate = DateTime.Now;
            }
        }

        public bool IsActivationDateEnabled
        {
            get => _isActivationDateEnabled;
            set => Set(ref _isActivationDateEnabled, value);
        }

        public WeekViewModel WeekModel 
        { 
            get => _weekModel;
            set => Set(ref _weekModel, value);
        }

        public SeasonViewModel SeasonModel
        {
            get => _seasonModel;
            set => Set(ref _seasonModel, value);
        }

        public SpecialDayViewModel SpecialDayModel
        {
            get => _specialDayViewModel;
            set => Set(ref _specialDayViewModel, value);
        }

        public TariffScheduleViewModel()
        {
            // The lambdas read AddDay and WeekModel when they are invoked, not now, so the
            // dependent models always get the current day indexes and weeks.
            WeekModel = new WeekViewModel(() => AddDay.GetAllIndex());
            SeasonModel = new SeasonViewModel(() => WeekModel.GetWeeks());
            SpecialDayModel = new SpecialDayViewModel(() => AddDay.GetAllIndex());


            ApplyToCalendar = new RelayCommand(ApplyDataToCalendar);
            SaveCommand = new RelayCommand(Save);
            OpenCommand = new RelayCommand(Open);

            LoadFromDeviceCommand = new RelayCommand(LoadFromDevice);
            SaveToDeviceCommand = new RelayCommand(SaveToDevice);


            // Init must come after the four models are created, because UpdateYear calls
            // ApplyDataToCalendar, which validates all of them and draws on the calendar.
            Init();
        }

        private void SaveToDevice()
        {
            // When validation fails, nothing is written and no message is shown here.
            if (CheckToValid())
            {
                // Builds the schedule from the same inputs as Save, including the activation date
                // and the apply-now flag.
                DlmsManager.Instance.WriteTS(DLMSScheduleHelper.CreateSchedule(AddDay.DaysModels, WeekModel.Models, SeasonModel.Models, SpecialDayModel.Days, ActivationDate, ApplyTariffNow));
            }
        }

        public string TariffScheduleTitle => AppTranslator.GetTranslatedString("Тарифное расписание:");
        public string OpenTariffScheduleTitle => AppTranslator.GetTranslatedString("Открыть тарифное расписание");
        public string SaveTariffScheduleTitle => AppTranslator.GetTranslatedString("Сохранить тарифное расписание");
        public string ReadFromFileTitle => AppTranslator.GetTranslatedString("Считать из прибора тарифное расписание");
        public string WriteTariffScheduleTitle => AppTranslator.GetTranslatedString("Записать в прибор тарифное расписание");
        public string YearOfGeneratedScheduleTitle => AppTranslator.GetTranslatedString("Год формируемого расписания:");
        public string RefreshCalendarTitle => AppTranslator.GetTranslatedString("Обновить календарь");
        public string ApplyScheduleImmediatelyAfterWritingTitle => AppTranslator.GetTranslatedString("Применить расписание сразу после записи");
        public string CalendarActivationDateTitle => AppTranslator.GetTranslatedString("Дата активирования календаря:");
        public string DayProfilesTitle => AppTranslator.GetTranslatedString("Суточные профили:");
        public string WeekProfilesTitle => AppTranslator.GetTranslatedString("Недельные профили:");
        public string SeasonsTitle => AppTranslator.GetTranslatedString("Сезоны:");
        public string SpecialDaysTitle => AppTranslator.GetTranslatedString("Особые дни:");
        public string FullDayTitle => AppTranslator.GetTranslatedString("Весь день");
        public string EveryYearTitle => AppTranslator.GetTranslatedString("Ежегодно");
        public string AddTitle => AppTranslator.GetTranslatedString("Добавить");
        public string DeleteTitle => AppTranslator.GetTranslatedString("Удалить");

        public RelayCommand OpenCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand LoadFromDeviceCommand { get; set; }
        public RelayCommand SaveToDeviceCommand { get; set; }

        public RelayCommand ApplyToCalendar { get; set; }

        public DateTime ActivationDate
        {
            get { return _activationDate; }
            set { Set(ref _activationDate, value); }
        }

        /// <summary>
        /// Проверка всех данных в пункте тарифное расписание на корректность
        /// </summary>
        /// <returns></returns>
        public bool CheckToValid()
        {
            // && stops at the first failure, so the models are checked in the order seasons,
            // weeks, special days and day profiles, and the later ones are skipped.
            return SeasonModel.IsValid()
                && WeekModel.IsValid()
                && SpecialDayModel.IsValid()
                && AddDay.IsValid();
        }

        public void ApplyDataToCalendar()
        {
            // With invalid data the calendar keeps its previous drawing. After a year change, the
            // newly created calendar stays without the schedule.
            if (CheckToValid())
            {

                Calendar.ApplySeassons(AddDay.DaysModels, WeekModel.Models, SeasonModel.Models, SpecialDayModel.Days, ActivationDate);
            }
        }

        public CalendarModel Calendar
        {
            get => _calendar;
            set => Set(ref _calendar, value);
        }

        public int CurrentYear
        {
            get => _year;
            set
            {
                Set(ref _year, value);
                // UpdateYear runs even when the value is unchanged, so setting the same year still
                // rebuilds the calendar and sends the message.
                UpdateYear();
            }
        }

        private void LoadFromDevice()
        {
            DlmsManager.Instance.ReadTariffSchecdule((DLMSSchedule tariff) =>
            {
                // CheckBeginInvokeOnUI runs the update directly when already on the UI thread and
                // queues it there otherwise, so bound properties change only on the UI thread.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    ActivationDate = tariff.ActivationDate;
                    // Setting the flag to false enables the picker and does not reset the date, so
                    // the device's activation date is kept.
                    ApplyTariffNow = false;
                    AddDay.Init(tariff?.DayProfiles);
                    WeekModel.Init(tariff?.WeekProfiles);
                    SeasonModel.Init(tariff?.SeasonProfiles);
                    SpecialDayModel.Init(tariff?.SpecialDays);
                    // Keeps only the date part, so 15:30 on a given day becomes midnight of that
                    // day.
                    ActivationDate = tariff.ActivationDate.Date;
                    ApplyDataToCalendar();
                });
               
            });
        }

        private void Open()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // A cancelled dialog returns without touching any model.
            if (openFileDialog.ShowDialog() != true) return;

            try
            {
                string text = File.ReadAllText(openFileDialog.FileName);
                // Expects the JSON that Save writes, which is a serialized DLMSSchedule.
                DLMSSchedule schedule = JsonConvert.DeserializeObject<DLMSSchedule>(text);
                ActivationDate = schedule.ActivationDate;
                // The saved ActivateNow flag is restored. When it is true, the setter resets
                // ActivationDate to now and replaces the date read on the line before.
                ApplyTariffNow = schedule.ActivateNow;
                AddDay.Init(schedule.DayProfiles);
                WeekModel.Init(schedule.WeekProfiles);
                SeasonModel.Init(schedule.SeasonProfiles);
                SpecialDayModel.Init(schedule.SpecialDays);
                ApplyDataToCalendar();
            }
            catch (Exception ex)
            {
                // Any read, parse or Init error is logged and reported on the status panel. Models
                // initialized before the failure keep their new data.
                Console.WriteLine(ex);
                MainWindowLib.StatusPanelHelper.UpdateStatus("Не удалось открыть файл");
            }
        }

        private void Save()
        {

            SaveFileDialog saveFileDialog = new SaveFileDialog()
            {
                DefaultExt = ".json",
                Filter = "Тарифное расписание (.json)|*.json"
            };
            if (saveFileDialog.ShowDialog() != true) return;
            try
            {
                // Unlike SaveToDevice, this path does not call CheckToValid first.
                string text = JsonConvert.SerializeObject(DLMSScheduleHelper.CreateSchedule(AddDay.DaysModels, WeekModel.Models, SeasonModel.Models, SpecialDayModel.Days, ActivationDate, ApplyTariffNow));
                File.WriteAllText(saveFileDialog.FileName, text);
            }catch(Exception ex)
            {
                Console.WriteLine(ex);
                // Logs the exception and rethrows it to the command's caller, whereas Open reports
                // the error and continues.
                throw;
            }
        }

        private void Init()
        {
            UpdateYear();
        }


        private void UpdateYear()
        {
            Calendar = new CalendarModel(CurrentYear);
            // Subscribers on the MvvmLight messenger receive the new year. ApplyDataToCalendar
            // then draws the current schedule on the new calendar.
            MessengerInstance.Send(new YearChanged() { Year = CurrentYear });
            ApplyDataToCalendar();
        }
    }
}
