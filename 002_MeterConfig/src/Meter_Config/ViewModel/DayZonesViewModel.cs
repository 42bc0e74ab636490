/*
 * Edits the meter's day-zone schedule: a list of zone marks, each a time of day with a tariff,
 * plus the tg φ thresholds for the low and high consumption zones. Read asks DlmsManager for the
 * current configuration, and OnDayZonesRead rebuilds the thresholds and marks from it. Write sorts
 * the marks by time and sends the configuration that GetModel builds. The add and remove commands
 * keep at least one mark in the list.
 */
using Gurux.DLMS;
using Gurux.DLMS.Objects;
using Gurux.DLMS.Objects.Enums;
using GalaSoft.MvvmLight.Command;
using DLMSClient.Net;
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using Meter_Config.Managers;
using Meter_Config.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace Meter_Config.ViewModel
{
    public class DayZonesViewModel : BaseVM
    {
        double _lowPowerZoneThereshold;

        public double LowPowerZoneThereshold
        {
            get { return _lowPowerZoneThereshold; }
            set
            {
                Set(nameof(LowPowerZoneThereshold), ref _lowPowerZoneThereshold, value);
            }
        }

        double _highPowerZoneThereshold;

        public double HighPowerZoneThereshold
        {
            get { return _highPowerZoneThereshold; }
            set
            {
                Set(nameof(HighPowerZoneThereshold), ref _highPowerZoneThereshold, value);
            }
        }

        /// <summary>
        /// The list starts with one default mark, so the editor never opens empty.
        /// </summary>
        private ObservableCollection<ZoneMarkModel> _marks = new ObservableCollection<ZoneMarkModel>()
        {
            new ZoneMarkModel()
        };

        public ObservableCollection<ZoneMarkModel> Marks
        {
            get { return _marks; }
            set
            {
                Set(nameof(Marks), ref _marks, value);
            }
        }

        public ZoneMarkModel SelectedMarkModel { get; set; }

        public RelayCommand RemoveMarkCommand { get; }
        public RelayCommand AddMarkCommand { get; }

        public RelayCommand ReadCommand { get; }

        public RelayCommand WriteCommand { get; }

        public string DayZoneTitle => AppTranslator.GetTranslatedString("Зоны суток:");

        public string ThresholdTgHighConsumptionZoneTitle => AppTranslator.GetTranslatedString("Порог tg φ зоны высокого потребления:");

        public string ThresholdTgLowConsumptionZoneTitle => AppTranslator.GetTranslatedString("Порог tg φ зоны низкого потребления:");

        public string AddDayTemplateTitle => AppTranslator.GetTranslatedString("Добавить дневной шаблон");

        public string DeleteDayTemplateTitle => AppTranslator.GetTranslatedString("Удалить дневной шаблон");

        public string ReadFromMeterTitle => AppTranslator.GetTranslatedString("Считать из прибора");

        public string WriteToMeterTitle => AppTranslator.GetTranslatedString("Записать в прибор");

        public DayZonesViewModel()
        {
            AddMarkCommand = new RelayCommand(AddNewMark);
            RemoveMarkCommand = new RelayCommand(RemoveMark);
            ReadCommand = new RelayCommand(Read);
            WriteCommand = new RelayCommand(Write);
        }

        private void Read()
        {
            DlmsManager.Instance.GetDayZones((response) => OnDayZonesRead(response));
        }

        private void Write()
        {
            // Replacing the collection, instead of sorting it in place, raises change notification
            // so the view shows the same sorted order that is written.
            Marks = new ObservableCollection<ZoneMarkModel>(Marks.OrderBy(model => model.Time));
            DlmsManager.Instance.WriteDayZonesConfiguration(GetModel());
        }

        private DayZonesConfiguration GetModel()
        {
            // The empty DayProfiles list created here is replaced further down by a list holding
            // the single day profile.
            DayZonesConfiguration configuration = new DayZonesConfiguration()
            {
                Schedule = new DLMSSchedule()
                {
                    ActivateNow = true,
                    DayProfiles = new List<GXDLMSDayProfile>(),
                }

            };

            List<GXDLMSDayProfileAction> mainDayProfiles = new List<GXDLMSDayProfileAction>();

            foreach (ZoneMarkModel mark in Marks)
            {
                // Each mark becomes one action at its time, using the same fixed target string and
                // the tariff from GetTariff as the selector; three marks give three actions.
                var dayProfile = new GXDLMSDayProfileAction(new GXTime(mark.Time), "0.0.10.1.100.255", mark.GetTariff());

                mainDayProfiles.Add(dayProfile);
            }

            // All actions go into a single day profile with id 1.
            configuration.Schedule.DayProfiles = new List<GXDLMSDayProfile>(new GXDLMSDayProfile[]
            {
                new GXDLMSDayProfile(1, mainDayProfiles.ToArray())
            });

            // A single week profile, named "1", uses day profile 1 for all seven days.
            configuration.Schedule.WeekProfiles = new List<GXDLMSWeekProfile>()
                {
                    new GXDLMSWeekProfile("1",
                                          1, 1, 1, 1, 1, 1, 1)
                };

            // A single season profile, named "1", points at week profile "1", so day profile 1 is
            // the only schedule this configuration carries.
            configuration.Schedule.SeasonProfiles = new List<GXDLMSSeasonProfile>()
                {
                     new GXDLMSSeasonProfile("1",
                                         new GXDateTime(2000, 1, 1, 0, 0,0, 0),
                                         "1")
                };
            configuration.HighPowerZoneThereshold = HighPowerZoneThereshold;
            configuration.LowPowerZoneThereshold = LowPowerZoneThereshold;
            return configuration;
        }

        private void AddNewMark()
        {
            // The existing marks are sorted before the new default mark is appended, so the new
            // mark stays last until the next sort.
            Marks = new ObservableCollection<ZoneMarkModel>(Marks.OrderBy(model => model.Time)) { new ZoneMarkModel() };
        }

        private void RemoveMark()
        {
            if (SelectedMarkModel != null && Marks.Contains(SelectedMarkModel))
                Marks.Remove(SelectedMarkModel);
            // If the last mark is removed, a fresh default mark is added, so the list never
            // becomes empty.
            if (!Marks.Any()) Marks.Add(new ZoneMarkModel());
        }

        private void OnDayZonesRead(Response<DayZonesConfiguration> response)
        {
            // A failed read leaves the thresholds and the marks unchanged.
            if (!response.IsOk)
                return;
            LowPowerZoneThereshold = response.Value.LowPowerZoneThereshold;
            HighPowerZoneThereshold = response.Value.HighPowerZoneThereshold;
            if (response.Value.Schedule?.DayProfiles != null)
            {
                // Only the first day profile is used. Each of its actions becomes a mark built
                // from its start time and script selector, matching how GetModel writes them.
                Marks = new ObservableCollection<ZoneMarkModel>(response.Value.Schedule?.DayProfiles.First()
                    ?.DaySchedules.Select(smm => new ZoneMarkModel((DateTime)smm.StartTime, (int)smm.ScriptSelector)));
            }
        }
    }
}
