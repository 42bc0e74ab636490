/*
 * Page view model that reads and writes the losses configuration through DlmsManager.
 * UpdateCommand replaces Model with the result passed to the read callback. WriteCommand sends the
 * current Model. RestoreState copies Model from an earlier saved instance. Json.NET writes Model
 * and the title strings but skips both commands.
 */
using DLMSClient.Net.BaseTypes;
using GalaSoft.MvvmLight.Command;
using Meter_Config.Managers;
using Newtonsoft.Json;

namespace Meter_Config.ViewModel
{
    [JsonObject(MemberSerialization.OptOut)]
    public class LossesConfigurationViewModel : BaseVM, IRestorablePage
    {
        public LossesConfigurationViewModel()
        {
            UpdateCommand = new RelayCommand(() =>
            {
                DlmsManager.Instance
                    .GetLossesConfiguration(confModel =>
                    {
                        // Assigning through Model rather than _model raises the change
                        // notification that refreshes bound fields.
                        Model = confModel;
                    });
            });

            WriteCommand = new RelayCommand(() =>
            {
                // The completion callback does nothing, and the write sends the Model instance as
                // it stands when the command runs.
                DlmsManager.Instance.SetLossesConfiguration(() =>
                {
                }, Model);
            });
        }

        [JsonIgnore]
        public RelayCommand UpdateCommand { get; set; }

        [JsonIgnore]
        public RelayCommand WriteCommand { get; set; }

        public string LossesTitle => AppTranslator.GetTranslatedString("Потери:");

        public string ReadFromMeterTitle => AppTranslator.GetTranslatedString("Считать из прибора");

        public string WriteToMeterTitle => AppTranslator.GetTranslatedString("Записать в прибор");

        public string LineLossesTitle => AppTranslator.GetTranslatedString("Сопротивление линии для расчета потерь в цепях, Ом");

        public string TransformLossesTitle => AppTranslator.GetTranslatedString("Сопротивление линии для расчета потерь в трансформаторе, Ом");

        LossesConfigurationModel _model = new LossesConfigurationModel();

        public LossesConfigurationModel Model
        {
            get => _model;
            set => Set(() => Model, ref _model, value);
        }

        public void RestoreState(object value)
        {
            // Any other value, including null, is ignored, and Model keeps its current content.
            if (value is LossesConfigurationViewModel model)
            {
                Model = model.Model;
            }
        }
    }
}
