/*
 * Serves as the shared base for the app's view models. It tracks whether the device is free from
 * ManagerStateChanged messages and supplies localized labels used by several pages. Subclasses
 * only need to bind to IsDeviceFree to disable controls while a manager is working.
 */
using DLMSClient.Net.BaseTypes;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Meter_Config.Managers;

namespace Meter_Config.ViewModel
{
    public class BaseVM : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Starts as free until the first ManagerStateChanged message arrives.
        /// </summary>
        private bool _isDeviceFree = true;
        #endregion Fields

        protected BaseVM()
        {
            // Every instance registers with the default Messenger. A Status of true means a
            // manager is busy, which makes IsDeviceFree false.
            Messenger.Default.Register<ManagerStateChanged>(this, (value) =>
                {
                    IsDeviceFree = !value.Status;
                });
        }

        public bool IsDeviceFree
        {
            get => _isDeviceFree;
            set => Set(ref _isDeviceFree, value);
        }

        #region const strings
        /// <summary>
        /// These labels use GetTranslatedString with the Russian text as the key, including its
        /// trailing colon or spaces.
        /// </summary>
        public string PulseOutputControlTitle => AppTranslator.GetTranslatedString("Управление импульсными выходами:");

        public string ReadFromMeterTitle => AppTranslator.GetTranslatedString("Считать из прибора");

        public string WriteToMeterTitle => AppTranslator.GetTranslatedString("Записать в прибор");

        public string AverageActivePowerConsumedTitle => AppTranslator.GetTranslatedString("Средняя потребляемая за период активная мощность :");

        public string PeriodSecTitle => AppTranslator.GetTranslatedString("Период, сек.");

        #endregion
    }
}
