/*
 * Backs a view that reads and writes a meter's event thresholds through the DlmsManager singleton.
 * ReadCommand asks the manager for the thresholds. In its callback it adjusts which fields are
 * visible for the current meter type and copies the values into the bound properties. WriteCommand
 * packs those properties into a Theresholds object and hands it to the manager, adding the
 * frequency-deviation threshold only for NRTSLJSinglePhase meters. The label properties return
 * AppTranslator texts in the current language.
 */
using DLMSClient.Net;
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight.Command;
using Meter_Config.Managers;
using System.Data.OleDb;
using System.Windows;
using DLMSClient;
using System.Windows.Controls;

namespace Meter_Config.ViewModel.Configuration
{
    public class ThresholdsViewModel : BaseVM
    {
        /// <summary>
        /// Starts visible. Each read collapses it for KFSinglePhase meters and shows it for meter
        /// types that match neither single-phase check.
        /// </summary>
        private Visibility _CommitPermissionActiveExportVisibility = Visibility.Visible;
        public Visibility CommitPermissionActiveExportVisibility
        {
            get => _CommitPermissionActiveExportVisibility;
            set
            {
                Set(ref _CommitPermissionActiveExportVisibility, value);
            }
        }
        #region ObservableFields
        /// <summary>
        /// Each threshold property stores its value through Set, which notifies the view only when
        /// the value changes. All start at false or 0 until a read fills them.
        /// </summary>
        public bool CommitPermissionActiveExport
        {
            get { return _commitPermissionActiveExport; }
            set
            {
                Set(ref _commitPermissionActiveExport, value);
            }
        }
        /// <summary>
        /// Reads fill these values and writes send them back as they are. No range check happens
        /// here, so any double entered in the view is passed to WriteThereshold.
        /// </summary>
        public double TgThreshold
        {
            get { return _tgThreshold; }
            set
            {
                Set(ref _tgThreshold, value);
            }
        }
        public double MaxAmperageThreshold
        {
            get { return _maxAmperageThreshold; }
            set
            {
                Set(ref _maxAmperageThreshold, value);
            }
        }
        public double MatchedVoltage
        {
            get { return _matchedVoltage; }
            set
            {
                Set(ref _matchedVoltage, value);
            }
        }
        public double LowVoltageThreshold
        {
            get { return _lowVoltageThreshold; }
            set
            {
                Set(ref _lowVoltageThreshold, value);
            }
        }
        public double HighVoltageThreshold
        {
            get { return _highVoltageThreshold; }
            set
            {
                Set(ref _highVoltageThreshold, value);
            }
        }
        public double AbortVoltageThreshold
        {
            get { return _abortVoltageThreshold; }
            set
            {
                Set(ref _abortVoltageThreshold, value);
            }
        }                
        /// <summary>
        /// Copied from the meter only when it reports a value, and sent back only for
        /// NRTSLJSinglePhase meters.
        /// </summary>
        public double FrequencyDeviationThreshold
        {
            get { return _frequencyDeviationThreshold; }
            set
            {
                Set(ref _frequencyDeviationThreshold, value);
            }
        }
        public double ZeroUnsimmetryThreshold
        {
            get { return _zeroUnsimmetryThreshold; }
            set
            {
                Set(ref _zeroUnsimmetryThreshold, value);
            }
        }
        public double ReverseUnsimmetryThreshold
        {
            get { return _reverseUnsimmetryThreshold; }
            set
            {
                Set(ref _reverseUnsimmetryThreshold, value);
            }
        }
        /// <summary>
        /// A read changes this only when the current meter is LJSinglePhase.
        /// </summary>
        private Visibility _baseMeterThresholdsVisibility = Visibility.Visible;
        public Visibility BaseMeterThresholdsVisibility {
            get { return _baseMeterThresholdsVisibility; }
            set {
                Set(ref _baseMeterThresholdsVisibility, value);
            }
        }

        /// <summary>
        /// Hidden by default. The constructor sets it once from the meter connected at that moment,
        /// and nothing else in this class changes it.
        /// </summary>
        private Visibility _thresholdFrequencyDeviationVisibility = Visibility.Hidden;
        public Visibility ThresholdFrequencyDeviationVisibility
        {
            get { return _thresholdFrequencyDeviationVisibility; }
            set
            {
                Set(ref _thresholdFrequencyDeviationVisibility, value);
            }
        }

        /// <summary>
        /// Backing fields for the bound properties. Assigning them directly would skip change
        /// notification.
        /// </summary>
        private bool _commitPermissionActiveExport;
        private double _tgThreshold;
        private double _maxAmperageThreshold;
        private double _matchedVoltage;
        private double _lowVoltageThreshold;
        private double _highVoltageThreshold;
        private double _abortVoltageThreshold;
        private double _zeroUnsimmetryThreshold;
        private double _reverseUnsimmetryThreshold;
        private double _frequencyDeviationThreshold;
        #endregion
        public ThresholdsViewModel()
        {
            // The is test also matches types derived from NRTSLJSinglePhase.
            if(DlmsManager.Instance.CurrentMeter is NRTSLJSinglePhase)
            {
                ThresholdFrequencyDeviationVisibility = Visibility.Visible;
            }
            else
            {
                ThresholdFrequencyDeviationVisibility = Visibility.Hidden;
            }
            // GetThereshold receives a callback, and every property update happens inside that
            // callback rather than after this call.
            ReadCommand = new RelayCommand(() =>
            {
                Managers.DlmsManager.Instance.GetThereshold((val) =>
                {
                    // Visibility is adjusted before the null check, so the layout follows the
                    // meter type even when no values come back. The first matching type test wins.
                    if (DlmsManager.Instance.CurrentMeter is KFSinglePhase)
                        CommitPermissionActiveExportVisibility = Visibility.Collapsed;
                    else if (DlmsManager.Instance.CurrentMeter is LJSinglePhase)
                        BaseMeterThresholdsVisibility |= Visibility.Collapsed;
                    else
                        CommitPermissionActiveExportVisibility = Visibility.Visible;
                    // With no result, the properties keep their previous values.
                    if (val?.Value == null)
                        return;
                    CommitPermissionActiveExport = val.Value.CommitPermissionActiveExport;
                    TgThreshold = val.Value.TgThreshold;
                    MaxAmperageThreshold = val.Value.MaxAmperageThreshold;
                    MatchedVoltage = val.Value.MatchedVoltage;
                    LowVoltageThreshold = val.Value.LowVoltageThreshold;
                    HighVoltageThreshold = val.Value.HighVoltageThreshold;
                    AbortVoltageThreshold = val.Value.AbortVoltageThreshold;
                    ZeroUnsimmetryThreshold = val.Value.ZeroUnsimmetryThreshold;
                    ReverseUnsimmetryThreshold = val.Value.ReverseUnsimmetryThreshold;
                    // The frequency value is optional. When it is missing, the property keeps what
                    // it held before instead of being reset.
                    if (val.Value.FrequencyDeviationThreshold != null)
                    {
                        FrequencyDeviationThreshold = val.Value.FrequencyDeviationThreshold.Value;
                    }
                });
            });

            // The meter type is checked again when the command runs, so writing follows the meter
            // connected now, not the one the constructor saw.
            WriteCommand = new RelayCommand(() =>
            {
                if (DlmsManager.Instance.CurrentMeter is NRTSLJSinglePhase)
                {
                    // Carries the same fields as the other branch, plus
                    // FrequencyDeviationThreshold.
                    var TempTheresholds = new Theresholds()
                    {
                        CommitPermissionActiveExport = this.CommitPermissionActiveExport,
                        MaxAmperageThreshold = this.MaxAmperageThreshold,
                        TgThreshold = this.TgThreshold,
                        AbortVoltageThreshold = this.AbortVoltageThreshold,
                        ReverseUnsimmetryThreshold = this.ReverseUnsimmetryThreshold,
                        ZeroUnsimmetryThreshold = this.ZeroUnsimmetryThreshold,
                        LowVoltageThreshold = this.LowVoltageThreshold,
                        HighVoltageThreshold = this.HighVoltageThreshold,
                        MatchedVoltage = this.MatchedVoltage,
                        FrequencyDeviationThreshold = FrequencyDeviationThreshold,
                    };
                    // Hands the object to the manager; no result or completion is observed here.
                    Managers.DlmsManager.Instance.WriteThereshold(TempTheresholds);
                }
                else
                {
                    // Other meters get no frequency-deviation value in the initializer, so it
                    // keeps whatever default Theresholds gives it.
                    var TempTheresholds = new Theresholds()
                    {
                        CommitPermissionActiveExport = this.CommitPermissionActiveExport,
                        MaxAmperageThreshold = this.MaxAmperageThreshold,
                        TgThreshold = this.TgThreshold,
                        AbortVoltageThreshold = this.AbortVoltageThreshold,
                        ReverseUnsimmetryThreshold = this.ReverseUnsimmetryThreshold,
                        ZeroUnsimmetryThreshold = this.ZeroUnsimmetryThreshold,
                        LowVoltageThreshold = this.LowVoltageThreshold,
                        HighVoltageThreshold = this.HighVoltageThreshold,
                        MatchedVoltage = this.MatchedVoltage
                    };
                    Managers.DlmsManager.Instance.WriteThereshold(TempTheresholds);
                }

            });
        }


        #region Commands
        /// <summary>
        /// Created once in the constructor. The public setters allow replacement, but nothing in
        /// this class does so.
        /// </summary>
        public RelayCommand ReadCommand { get; set; }
        public RelayCommand WriteCommand { get; set; }
        #endregion

        #region Lables
        /*Считать из прибора*/
        public string ReadFromMeterTitle
        {
            get
            {
                // Each label getter looks up the content by its source-language text, then by the
                // current LanguageKey, and casts the entry to string. It runs on every read and
                // raises no change notification when the language changes.
                return (string)DLMSClient.Net.BaseTypes.AppTranslator.AllTranslatedContent["Считать из прибора"][DLMSClient.Net.BaseTypes.AppTranslator.LanguageKey];
            }
        }
        /*Запсиать в прибор*/
        public string WriteToMeterTitle
        {
            get
            {
                return (string)DLMSClient.Net.BaseTypes.AppTranslator.AllTranslatedContent["Записать в прибор"][DLMSClient.Net.BaseTypes.AppTranslator.LanguageKey];
            } }
        /*Пороги*/
        public string TheresholdsTitle
        {
            get
            {
                // The colon is appended here because this key has none, while most other label
                // keys already end with one.
                return ((string)DLMSClient.Net.BaseTypes.AppTranslator.AllTranslatedContent["Пороги"][DLMSClient.Net.BaseTypes.AppTranslator.LanguageKey]) + ":";
            }
        }

        /*Разрешение на фиксацию*/
        public string PermissionToFixTitle
        {
            get
            {
                // This key continues in EventsRelatedExportActiveTitle, whose key ends with the
                // colon.
                return (string)DLMSClient.Net.BaseTypes.AppTranslator.AllTranslatedContent["Разрешение на фиксацию"][DLMSClient.Net.BaseTypes.AppTranslator.LanguageKey];
            }
        }
        /*событий связанных с экспортом активной энергии:*/
        public string EventsRelatedExportActiveTitle
        {
            get
            {
                return (string)DLMSClient.Net.BaseTypes.AppTranslator.AllTranslatedContent["событий связанных с экспортом активной энергии:"][DLMSClient.Net.BaseTypes.AppTranslator.LanguageKey];
            }
        }
        /*Порог для фиксации превышения тангенса нагрузки:*/
        public string ThresholdFixingExcessTgTitle
        {
            get
            {
                return (string)DLMSClient.Net.BaseTypes.AppTranslator.AllTranslatedContent["Порог для фиксации превышения тангенса нагрузки:"][DLMSClient.Net.BaseTypes.AppTranslator.LanguageKey];
            }
        }
        /*Порог для фиксации превышения максимального тока, А:*/
        public string ThresholdFixingExcessMaxCurrentTitle
        {
            get
            {
                return (string)DLMSClient.Net.BaseTypes.AppTranslator.AllTranslatedContent["Порог для фиксации превышения максимального тока, А:"][DLMSClient.Net.BaseTypes.AppTranslator.LanguageKey];
            }
        }
        /*Согласованное напряжение сети, В:*/
        public string MatchedMainsVoltageTitle
        {
            get
            {
                return (string)DLMSClient.Net.BaseTypes.AppTranslator.AllTranslatedContent["Согласованное напряжение сети, В:"][DLMSClient.Net.BaseTypes.AppTranslator.LanguageKey];
            }
        }
        /*Порог для фиксации низкого напряжения, В:*/
        public string LowVoltageFixingTitle
        {
            get
            {
                return (string)DLMSClient.Net.BaseTypes.AppTranslator.AllTranslatedContent["Порог для фиксации низкого напряжения, В:"][DLMSClient.Net.BaseTypes.AppTranslator.LanguageKey];
            }
        }
        /*Порог для фиксации высокого напряжения, В:*/
        public string ThresholdFixingHighVoltageTitle
        {
            get
            {
                return (string)DLMSClient.Net.BaseTypes.AppTranslator.AllTranslatedContent["Порог для фиксации высокого напряжения, В:"][DLMSClient.Net.BaseTypes.AppTranslator.LanguageKey];
            }
        }
        /*Порог для фиксации пропадания напряжения, В:*/
        public string ThresholdFixingLossVoltageTitle
        {
            get
            {
                return (string)DLMSClient.Net.BaseTypes.AppTranslator.AllTranslatedContent["Порог для фиксации пропадания напряжения, В:"][DLMSClient.Net.BaseTypes.AppTranslator.LanguageKey];
            }
        }
        public string ThresholdFrequencyDeviationTitle
        {
            // Text for the frequency-deviation field, which only NRTSLJSinglePhase meters show and
            // write.
            get { return (string)DLMSClient.Net.BaseTypes.AppTranslator.AllTranslatedContent["Порог для отклонения частоты, Гц:"][DLMSClient.Net.BaseTypes.AppTranslator.LanguageKey];}
        }
        #endregion
    }
}
