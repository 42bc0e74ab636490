/*
 * View model for reading losses only. UpdateCommand asks DlmsManager for losses and replaces Model
 * in the callback. The title properties look up translated strings for the current language key.
 */
using DLMSClient.Net.BaseTypes;
using GalaSoft.MvvmLight.Command;
using Meter_Config.Managers;

namespace Meter_Config.ViewModel
{
    public class LossesViewModel : BaseVM
    {
        public LossesViewModel()
        {
            UpdateCommand = new RelayCommand(() =>
            {
                DlmsManager.Instance.GetLosses(newModel =>
                {
                    // Set raises change notification for Model, so the bound view shows the new
                    // values.
                    this.Model = newModel;
                });
            });
        }

        LossesModel _model = new LossesModel();
        public LossesModel Model
        {
            get => _model;
            set => Set(()=> Model, ref _model, value);
        }

        /// <summary>
        /// The colon is appended after the lookup, whereas LossesConfigurationViewModel translates
        /// a key that already includes it.
        /// </summary>
        public string LossesTitle => (string)AppTranslator.AllTranslatedContent["Потери"][AppTranslator.LanguageKey] + ":";

        public string ReadFromMeterTitle => (string)AppTranslator.AllTranslatedContent["Считать из прибора"][AppTranslator.LanguageKey];

        public string TransformLossesTitle => (string)AppTranslator.AllTranslatedContent["Удельная энергия потерь в силовых трансформаторах, В²ч"][AppTranslator.LanguageKey];

        public string LineLossesTitle => (string)AppTranslator.AllTranslatedContent["Удельная энергия потерь в цепях тока, А²ч"][AppTranslator.LanguageKey];

        public RelayCommand UpdateCommand { get; set; }

    }
}
