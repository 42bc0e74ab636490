/*
 * Backs the archive configuration page: a load-profile recording period, a billing-period end
 * date, and commands that reset the meter's profiles. Each command hands its work to the
 * DlmsManager singleton, and reads deliver results through callbacks that update Period or
 * MonthPeriod only when the response reports IsOk. MonthPeriodVm converts between three choices
 * (last day, penultimate day, a chosen day) and a GXDateTime with Extra and Skip flags. Commands
 * are kept out of JSON, and RestoreState copies only Period from a saved instance.
 */
using DLMSClient.Net.MeterVariants;
using Gurux.DLMS;
using Gurux.DLMS.Enums;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Meter_Config.Managers;
using System;
using Newtonsoft.Json;
using DLMSClient.Net.BaseTypes;

namespace Meter_Config.ViewModel
{
    public class MonthPeriodVm : ObservableObject
    {
        /// <summary>
        /// Three flags meant as exclusive choices; last day is the default.
        /// </summary>
        private bool isLastDay = true;
        private bool isPrelastDay = false;
        private bool selectedDate = false;
        private int selectedDateValue = 1;

        public bool IsLastDay { get => isLastDay; set => Set(ref isLastDay, value); }
        public bool IsPrelastDay { get => isPrelastDay; set => Set(ref isPrelastDay, value); }
        public bool SelectedDate { get => selectedDate; set => Set(ref selectedDate, value); }
        public int SelectedDateValue { get => selectedDateValue; set => Set(ref selectedDateValue, value); }

        /// <summary>
        /// Clears all three flags first so exactly one ends up set. The day is read from the date
        /// only when Extra is neither LastDay nor LastDay2; otherwise SelectedDateValue keeps its
        /// previous value.
        /// </summary>
        public void Init(GXDateTime date)
        {
            IsLastDay = IsPrelastDay = SelectedDate = false;

            if (date.Extra == DateTimeExtraInfo.LastDay)
                IsLastDay = true;
            else if (date.Extra == DateTimeExtraInfo.LastDay2)
                IsPrelastDay = true;
            else
            {
                SelectedDate = true;
                SelectedDateValue = date.Value.Day;
            }

        }

        /// <summary>
        /// Checks IsLastDay, then IsPrelastDay, then SelectedDate, so the first set flag wins. With
        /// none set it returns null, which WritePeriod passes on to WritePeriodDate.
        /// </summary>
        public GXDateTime GetDate()
        {
            // A fixed local date whose year and month are only placeholders: every branch marks
            // year, month and day of week as skipped.
            DateTimeOffset customDate = new DateTimeOffset(new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Local));


            if (IsLastDay)
                return new GXDateTime(customDate) { Extra = DateTimeExtraInfo.LastDay, Skip = DateTimeSkips.Year | DateTimeSkips.Month | DateTimeSkips.DayOfWeek};
            else if (IsPrelastDay)
                return new GXDateTime(customDate) { Extra = DateTimeExtraInfo.LastDay2, Skip = DateTimeSkips.Year | DateTimeSkips.Month | DateTimeSkips.DayOfWeek};
            else if (SelectedDate)
                return new GXDateTime(customDate.Year, customDate.Month, SelectedDateValue, 0, 0, 0, 0)
                { Extra = DateTimeExtraInfo.None, Skip = DateTimeSkips.Year | DateTimeSkips.Month | DateTimeSkips.DayOfWeek };
            else
                return null;
        }
    }

    /// <summary>
    /// OptOut serialises every public member not marked JsonIgnore, so Period, MonthPeriod and the
    /// title properties are written while the commands are not.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class ArchieveConfigurationViewModel : BaseVM, IRestorablePage
    {
        /// <summary>
        /// Backing field for Period; WriteCommand sends this field directly.
        /// </summary>
        private uint period;
        public MonthPeriodVm MonthPeriod { get; set; } = new MonthPeriodVm();

        public ArchieveConfigurationViewModel()
        {
            UpdateCommand = new RelayCommand(() =>
            {
                // The callback assigns Period only on success, so a failed read leaves the shown
                // value unchanged.
                DlmsManager.Instance.ReadWritePeriod((periodResponse) =>
                {
                    if (periodResponse.IsOk)
                        Period = periodResponse.Value;
                });
            });

            // Sends whatever GetDate builds from the current MonthPeriod flags.
            WritePeriod = new RelayCommand(() => DlmsManager.Instance.WritePeriodDate(MonthPeriod.GetDate()));

            UpdatePeriod = new RelayCommand(() => DlmsManager.Instance.ReadPeriodDate((response) =>
            {
                if (response.IsOk)
                    MonthPeriod.Init(response.Value);
            }));


            WriteCommand = new RelayCommand(() =>
            {


                // Writes the current period; the completion callback does nothing, so Period is
                // not read back after writing.
                DlmsManager.Instance.SetWritePeriod(period, () =>
                {

                });
            });

            // Each reset command calls its DlmsManager method directly, with no confirmation or
            // result handling here.
            ResetCurrentProfile = new RelayCommand(() => DlmsManager.Instance.ResetCurrentProfile());

            ResetDayProfile = new RelayCommand(() => DlmsManager.Instance.ResetDayProfile());
            ResetMonthProfile = new RelayCommand(() => DlmsManager.Instance.ResetMonthProfile());
            ResetHourProfile = new RelayCommand(() => DlmsManager.Instance.ResetHourProfile());
            ResetYearProfile = new RelayCommand(() => DlmsManager.Instance.ResetYearProfile());
        }

        [JsonIgnore]
        public RelayCommand WriteCommand { get; set; }

        [JsonIgnore]
        public RelayCommand WritePeriod { get; set; }

        [JsonIgnore]
        public RelayCommand UpdatePeriod { get; set; }

        [JsonIgnore]
        public RelayCommand UpdateCommand { get; set; }

        [JsonIgnore]
        public RelayCommand ResetDayProfile { get; set; }
        [JsonIgnore]
        public RelayCommand ResetMonthProfile { get; set; }
        [JsonIgnore]
        public RelayCommand ResetYearProfile { get; set; }
        [JsonIgnore]
        public RelayCommand ResetHourProfile { get; set; }
        [JsonIgnore]
        public RelayCommand ResetCurrentProfile { get; set; }
        /// <summary>
        /// Set raises PropertyChanged only when the value actually changes, so bound controls
        /// refresh after a successful read.
        /// </summary>
        public uint Period { get => period; set => Set(ref period, value); }

        /// <summary>
        /// Each title looks up the translation table by its source-language text and the current
        /// LanguageKey, then casts the result to string; this one adds a colon.
        /// </summary>
        public string ArchiveConfigurationTitle => (string)AppTranslator.AllTranslatedContent["Конфигурирование архивов"][AppTranslator.LanguageKey]+":";

        public string PeriodTitle => (string)AppTranslator.AllTranslatedContent["Период записи в профиль, мин."][AppTranslator.LanguageKey];

        public string ReadFromMeterTitle => (string)AppTranslator.AllTranslatedContent["Считать из прибора"][AppTranslator.LanguageKey];

        public string WriteToMeterTitle => (string)AppTranslator.AllTranslatedContent["Записать в прибор"][AppTranslator.LanguageKey];

        public string ResetProfilesTitle => (string)AppTranslator.AllTranslatedContent["Сброс архивов"][AppTranslator.LanguageKey];

        public string ResetLoadProfileTitle => (string)AppTranslator.AllTranslatedContent["Сброс профиля нагрузки"][AppTranslator.LanguageKey];

        public string ResetDayProfileTitle => (string)AppTranslator.AllTranslatedContent["Сброс ежесуточного профиля"][AppTranslator.LanguageKey];

        public string ResetMonthProfileTitle => (string)AppTranslator.AllTranslatedContent["Сброс ежемесячного профиля"][AppTranslator.LanguageKey];

        public string ResetHourProfileTitle => (string)AppTranslator.AllTranslatedContent["Сброс часового профиля"][AppTranslator.LanguageKey];

        public string ResetYearProfileTitle => (string)AppTranslator.AllTranslatedContent["Сброс годового профиля"][AppTranslator.LanguageKey];

        public string EndBillingDateTitle => (string)AppTranslator.AllTranslatedContent["Дата окончания расчетного периода"][AppTranslator.LanguageKey];

        public string LastMonthDayTitle => (string)AppTranslator.AllTranslatedContent["Последний день месяца"][AppTranslator.LanguageKey];

        public string PenultimateDayTitle => (string)AppTranslator.AllTranslatedContent["Предпоследний день месяца"][AppTranslator.LanguageKey];

        public string SelectedDayTitle => (string)AppTranslator.AllTranslatedContent["Выбранный день"][AppTranslator.LanguageKey];

        /// <summary>
        /// Anything that is not an ArchieveConfigurationViewModel, including null, is ignored;
        /// MonthPeriod is not restored even though it is serialised.
        /// </summary>
        public void RestoreState(object value)
        {
            var self = value as ArchieveConfigurationViewModel;

            if (self != null)
            {
                Period = self.Period;
            }
        }
    }
}
