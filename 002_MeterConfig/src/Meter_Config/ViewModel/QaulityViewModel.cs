/*
 * Runs a power quality page that fetches one quality response from the meter and presents it as
 * three separate models: day zones, voltage deviation and current quality. UpdateCommand sends a
 * single GetQuality request through DlmsManager.Instance. Its callback builds all three models
 * from that same response and replaces any earlier values together. The three properties stay null
 * until the first update completes. The rest of the class is an expander toggle and a set of title
 * strings assembled from translated fragments.
 */
namespace Meter_Config.ViewModel
{
    using DLMSClient.Net.BaseTypes;
    using DLMSClient.Net.MeterVariants;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using Meter_Config.Managers;
    using System.Windows;

    public class QaulityViewModel : BaseVM
    {
        /// <summary>
        /// This class assigns these three fields only in the UpdateCommand callback, so they are
        /// null until a quality read completes.
        /// </summary>
        private DayZonesModel _dayZonesParameters;
        private VoltageDeviationModel _deviationParameters;
        private CurrentQualityModel _currentQuality;

        public RelayCommand UpdateCommand { get; }

        public RelayCommand CurrentQualityExpanderCommand { get; }
        public Visibility CurrentQualityVisibility
        {
            get => _currentQualityVisibility;
            set
            {
                Set(ref _currentQualityVisibility, value);
            }
        }
        /// <summary>
        /// Starts Collapsed, so the first CurrentQualityExpanderCommand shows the section.
        /// </summary>
        private Visibility _currentQualityVisibility = Visibility.Collapsed;

        public DayZonesModel DayZonesParameters
        {
            get => _dayZonesParameters;
            set => Set(ref _dayZonesParameters, value);
        }

        public VoltageDeviationModel DeviationParameters
        {
            get => _deviationParameters;
            set => Set(ref _deviationParameters, value);
        }

        public CurrentQualityModel CurrentQuality
        {
            get => _currentQuality;
            set => Set(ref _currentQuality, value);
        }

        public QaulityViewModel()
        {
            // Two-state toggle: Collapsed becomes Visible, and any other value, Hidden included,
            // becomes Collapsed.
            CurrentQualityExpanderCommand = new RelayCommand(() =>
            {
                CurrentQualityVisibility = CurrentQualityVisibility == Visibility.Collapsed ?
                    Visibility.Visible :
                    Visibility.Collapsed;
            });

            UpdateCommand = new RelayCommand(() =>
            {
                // The callback does not check the response status. Each model constructor receives
                // the raw response, so handling of a failed read is left to those constructors.
                DlmsManager.Instance.GetQuality((Response<CurrentQuality> response) =>
                {
                    // All three models are rebuilt from one response, so the page always reflects
                    // a single reading.
                    DayZonesParameters = new DayZonesModel(response);
                    DeviationParameters = new VoltageDeviationModel(response);
                    CurrentQuality = new CurrentQualityModel(response);
                });
            });
        }

        /// <summary>
        /// Titles are looked up on every read as AllTranslatedContent[source text][current language
        /// key]. Some titles append a colon, while others are bare fragments that later titles join
        /// with phase letters and units.
        /// </summary>
        public string QualityTitle { get => AppTranslator.AllTranslatedContent["Качество ЭЭ"][AppTranslator.LanguageKey] + ":"; }
        public string CurrentMeasureTitle { get => AppTranslator.AllTranslatedContent["Текущие измерения"][AppTranslator.LanguageKey] + ":"; }
        public string ReadFromMeterTitle { get => (string)AppTranslator.AllTranslatedContent["Считать из прибора"][AppTranslator.LanguageKey]; }
        public string CurrentValueReactivePowerFactorTitle { get => AppTranslator.AllTranslatedContent["Текущее значение коэффициента реактивной мощности"][AppTranslator.LanguageKey] + ":"; }
        public string CurrentValueCoefExcessDurationTitle { get => AppTranslator.AllTranslatedContent["Текущее значение длительности превышения коэффициента"][AppTranslator.LanguageKey] + ":"; }
        public string ReactivePowerInBillingPeriodTitle { get => AppTranslator.AllTranslatedContent["реактивной мощности (tg φ) на расчетном периоде, с"][AppTranslator.LanguageKey] + ":"; }
        public string CurrentDayZoneTitle { get => AppTranslator.AllTranslatedContent["Текущая зона суток"][AppTranslator.LanguageKey] + ":"; }
        public string PositiveVoltageDeviationTitle { get => AppTranslator.AllTranslatedContent["Положительное отклонение напряжения"][AppTranslator.LanguageKey] + ":"; }
        /// <summary>
        /// Builds on PositiveVoltageDeviationTitle, which already ends in a colon. The result is
        /// the translated text, a colon, " (A), " and the translated volt unit. The
        /// negative-deviation titles below instead put the colon at the very end.
        /// </summary>
        public string PositiveVoltageDeviationATitle { get => PositiveVoltageDeviationTitle + " (A), " + VTitle; }
        public string PositiveVoltageDeviationBTitle { get => PositiveVoltageDeviationTitle + " (B), " + VTitle; }
        public string PositiveVoltageDeviationCTitle { get => PositiveVoltageDeviationTitle + " (C), " + VTitle; }
        /// <summary>
        /// Uses the same lookup and colon as PositiveVoltageDeviationTitle. The per-phase percent
        /// titles that follow build on PositiveVoltageDeviationTitle, not on this property.
        /// </summary>
        public string PositiveVoltageDeviationPercentTitle { get => AppTranslator.AllTranslatedContent["Положительное отклонение напряжения"][AppTranslator.LanguageKey] + ":"; }
        public string PositiveVoltageDeviationAPercentTitle { get => PositiveVoltageDeviationTitle + " (A), " + PercentTitle; }
        public string PositiveVoltageDeviationBPercentTitle { get => PositiveVoltageDeviationTitle + " (B), " + PercentTitle; }
        public string PositiveVoltageDeviationCPercentTitle { get => PositiveVoltageDeviationTitle + " (C), " + PercentTitle; }
        /// <summary>
        /// No colon is added here, because the per-phase titles below append one after the unit.
        /// </summary>
        public string NegativeVoltageDeviationTitle { get => (string)AppTranslator.AllTranslatedContent["Отрицательное отклонение напряжения"][AppTranslator.LanguageKey]; }
        public string NegativeVoltageDeviationATitle { get => NegativeVoltageDeviationTitle + " (A), " + VTitle + ":"; }
        public string NegativeVoltageDeviationBTitle { get => NegativeVoltageDeviationTitle + " (B), " + VTitle + ":"; }
        public string NegativeVoltageDeviationCTitle { get => NegativeVoltageDeviationTitle + " (C), " + VTitle + ":"; }
        public string NegativeVoltageDeviationPercentTitle { get => (string)AppTranslator.AllTranslatedContent["Отрицательное отклонение напряжения"][AppTranslator.LanguageKey]; }
        public string NegativeVoltageDeviationAPercentTitle { get => NegativeVoltageDeviationTitle + " (A), " + PercentTitle + ":"; }
        public string NegativeVoltageDeviationBPercentTitle { get => NegativeVoltageDeviationTitle + " (B), " + PercentTitle + ":"; }
        public string NegativeVoltageDeviationCPercentTitle { get => NegativeVoltageDeviationTitle + " (C), " + PercentTitle + ":"; }
        /// <summary>
        /// Unit fragment shared by the per-phase voltage and flicker titles. PercentTitle is a
        /// fixed "%" and is not translated.
        /// </summary>
        public string VTitle { get => (string)AppTranslator.AllTranslatedContent["В"][AppTranslator.LanguageKey]; }
        public string PercentTitle { get => "%"; }
        public string ShortTermFlickerDoseTitle { get => (string)AppTranslator.AllTranslatedContent["Кратковременная доза фликера"][AppTranslator.LanguageKey]; }
        /// <summary>
        /// Joins the base text, the phase letter in parentheses, the volt unit and a final colon.
        /// Unlike the deviation titles, there is no comma before the unit.
        /// </summary>
        public string ShortTermFlickerDoseATitle { get => ShortTermFlickerDoseTitle + " (A) " + VTitle + ":"; }
        public string ShortTermFlickerDoseBTitle { get => ShortTermFlickerDoseTitle + " (B) " + VTitle + ":"; }
        public string ShortTermFlickerDoseCTitle { get => ShortTermFlickerDoseTitle + " (C) " + VTitle + ":"; }
        public string DurationExceedThresholdReactiveTitle { get => (string)AppTranslator.AllTranslatedContent["Длительность превышения порога коэффициента реактивной"][AppTranslator.LanguageKey]; }
        public string PowerTgZoneHighConsumptionTitle { get => AppTranslator.AllTranslatedContent["мощности (tg φ) в зоне суток высокого потребления"][AppTranslator.LanguageKey] + ":"; }
        public string PowerTgZoneLowConsumptionTitle { get => AppTranslator.AllTranslatedContent["мощности (tg φ) в зоне суток низкого потребления"][AppTranslator.LanguageKey] + ":"; }
        public string MaximumValueCoefTitle { get => (string)AppTranslator.AllTranslatedContent["Максимальное значение коэффициента"][AppTranslator.LanguageKey]; }
        public string ReactivePowerInAreaHighTitle { get => AppTranslator.AllTranslatedContent["реактивной мощности (tg φ) в зоне суток высокого потребления"][AppTranslator.LanguageKey] + ":"; }
        public string ReactivePowerInAreaLowTitle { get => AppTranslator.AllTranslatedContent["реактивной мощности (tg φ) в зоне суток низкого потребления"][AppTranslator.LanguageKey] + ":"; }
    }
}
