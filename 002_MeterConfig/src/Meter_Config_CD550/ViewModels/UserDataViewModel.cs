using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight.Command;
using Meter_Config.Managers;
using Newtonsoft.Json;

namespace Meter_Config.ViewModel
{
    /// <summary>
    /// Модель данных пользователя для Cd550
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class UserDataViewModel : BaseVM, IRestorablePage
    {
        /// <summary>
        /// Команда получения конфигурации трансформации
        /// </summary>
        [JsonIgnore]
        public RelayCommand UpdateTransform { get; set; }

        /// <summary>
        /// Команда записи конфигурации трансформации
        /// </summary>
        [JsonIgnore]
        public RelayCommand WriteTransfrom { get; set; }

        /// <summary>
        /// Команда чтения информации точки учета
        /// </summary>
        [JsonIgnore]
        public RelayCommand UpdatePointInfo { get; set; }

        /// <summary>
        /// Команда записи информации точки учета
        /// </summary>
        [JsonIgnore]
        public RelayCommand WritePointInfo { get; set; }

        /// <summary>
        /// Наибольший коэффициент трансформации
        /// </summary>
        public int MaximumTransform { get; set; }

        /// <summary>
        /// Заголовок страницы "Пользовательские данные"
        /// </summary>
        public string UserDataTitle => AppTranslator.GetTranslatedString("Пользовательские данные:");

        /// <summary>
        /// Заголовок страницы "Коэффициенты трансформации"
        /// </summary>
        public string TransformationRatiosTitle => AppTranslator.GetTranslatedString("Коэффициенты трансформации");

        /// <summary>
        /// Коэффициент трансформации по току
        /// </summary>
        public string CurrentTransformRatioTitle => AppTranslator.GetTranslatedString("Коэффициент трансформации по току:");

        /// <summary>
        /// Коэффициент трансформации по напряжению
        /// </summary>
        public string VoltageTransformRatioTitle => AppTranslator.GetTranslatedString("Коэффициент трансформации по напряжению:");

        /// <summary>
        /// "Данные точки учета
        /// </summary>
        public string AccountPouintDataTitle => AppTranslator.GetTranslatedString("Данные точки учета");

        /// <summary>
        /// "Считать из прибора
        /// </summary>
        public string ReadFromMeterTitle => AppTranslator.GetTranslatedString("Считать из прибора");

        /// <summary>
        /// "Записать в прибор"
        /// </summary>
        public string WriteToMeterTitle => AppTranslator.GetTranslatedString("Записать в прибор");

        /// <summary>
        /// Модель коэффициентов трансформации
        /// </summary>
        private TransformCoefficentModel _transformModel;
        public TransformCoefficentModel TransformModel
        {
            get => _transformModel;
            set => Set(ref _transformModel, value);
        }

        /// <summary>
        /// Строка информации точки учета
        /// </summary>
        private string _infoValue;
        public string InfoValue
        {
            get => _infoValue;
            set => Set(ref _infoValue, value);
        }

        public UserDataViewModel()
        {
            MaximumTransform = 1;

            UpdateTransform = new RelayCommand(() =>
            {
                DlmsManager.Instance.ReadTranformationData(model =>
                {
                    if (model.IsOk) TransformModel = model.Value;

                });
            });

            WriteTransfrom = new RelayCommand(() =>
            {
                DlmsManager.Instance.WriteTranformationData(TransformModel);
            });

            UpdatePointInfo = new RelayCommand(() =>
            {
                DlmsManager.Instance.ReadAccountingPoints(str =>
                {
                    InfoValue = str;
                });
            });

            WritePointInfo = new RelayCommand(() =>
            {
                DlmsManager.Instance.WriteAccountingPoints(InfoValue, () =>
                {
                });
            });
        }

        public void RestoreState(object value)
        {
            if (!(value is UserDataViewModel castValue))
                return;
            TransformModel = castValue.TransformModel;
            InfoValue = castValue.InfoValue;
        }
    }
}
