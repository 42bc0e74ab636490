/*
 * Backs the page that resets a meter's current readings and its maximum power. Each reset command
 * calls the shared DlmsManager instance directly. The two Visibility properties hide a reset
 * control when the connected meter reports that operation as unsupported. Visibility is worked out
 * once at construction and again on every MeterTypeChangedEvent from the MvvmLight messenger, so
 * the page follows whichever meter is current.
 */
using DLMSClient.Net.BaseTypes;
using GalaSoft.MvvmLight.Command;
using Meter_Config.Managers;
using System.Windows;

namespace Meter_Config.ViewModel.Configuration
{
    public class CurrentReadingsConfigurationVM: BaseVM
    {
        public RelayCommand ResetCommand { get; set; }

        private Visibility _resetMaxPowerVisibility;
        public Visibility ResetMaxPowerVisibility
        {
            get => _resetMaxPowerVisibility;
            set => Set(() => ResetMaxPowerVisibility, ref _resetMaxPowerVisibility, value);
        }

        public RelayCommand ResetMaxPowerCommand { get; set; }

        private Visibility _resetVisibility;
        public Visibility ResetVisibility
        {
            get => _resetVisibility;
            set => Set(() => ResetVisibility, ref _resetVisibility, value);
        }

        /// <summary>
        /// Each title getter calls the translator on every read and caches nothing, so the text
        /// comes from the translator's state at the moment the binding reads it.
        /// </summary>
        public string ConfigurationCurrentReadingsTitle
        {
            get => AppTranslator.GetTranslatedString("Конфигурирование текущих показаний :");
        }

        public string ResetCurrentReadingsTitle
        {
            get => AppTranslator.GetTranslatedString("Сброс текущих показаний");
        }

        public string ResetMaxPowerTitle
        {
            get => AppTranslator.GetTranslatedString("Сброс максимальной мощности");
        }

        public string ResetTitle
        {
            get => AppTranslator.GetTranslatedString("Сброс");
        }

        public CurrentReadingsConfigurationVM()
        {
            ResetCommand = new RelayCommand(() =>
            {
                DlmsManager.Instance.ResetCurrentReadings();
            }, false);

            ResetMaxPowerCommand = new RelayCommand(() =>
            {
                DlmsManager.Instance.ResetMaxPower();
            }, false);

            // This first call covers a meter that is already connected when the view model is
            // created; the registration below only reacts to later meter type changes.
            UpdateVisibility();
            // Subscribe to meter type changes to update visibility
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<MeterTypeChangedEvent>(
                this, val => GalaSoft.MvvmLight.Threading.DispatcherHelper.RunAsync(() =>
                {
                    // RunAsync queues the update on the UI dispatcher, so the bound properties
                    // change there whichever thread sent the message.
                    UpdateVisibility();
                }));
        }

        private void UpdateVisibility()
        {
            // With no current meter both properties keep their previous values. Before any meter
            // has been seen, that value is the enum default, Visibility.Visible, so both reset
            // controls are shown.
            if (DlmsManager.Instance.CurrentMeter != null)
            {
                ResetVisibility = DlmsManager.Instance.CurrentMeter.IsCurrentReadingsResetSupported
                    ? Visibility.Visible
                    : Visibility.Collapsed;

                ResetMaxPowerVisibility = DlmsManager.Instance.CurrentMeter.IsMaxPowerSupported
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }
        }
    }
}
