/*
 * Holds two bindable status strings for a status panel, the current connection and the current
 * action, and raises change notifications through MvvmLight's Set. The connection text falls back
 * to a translated placeholder when it is set to null. The constructor applies that fallback at
 * start, so the panel has a label before any connection exists.
 */
using DLMSClient.Net.BaseTypes;
using GalaSoft.MvvmLight;
using Meter_Config.Managers;

namespace Meter_Config.ViewModel
{
    public class StatusPanelViewModel : ViewModelBase
    {
        private string currentAction;
        private string currentConnection;

        private DlmsManager managerInstance = DlmsManager.Instance;

        

        public string ConnectionTitle => (string)AppTranslator.AllTranslatedContent["Подключение:"][AppTranslator.LanguageKey];


        public StatusPanelViewModel() 
        {
            CurrentConnection = null;
        }

        public string CurrentConnection
        {
            get => currentConnection;
            set
            {
                // A null value is swapped for the translated placeholder, so after construction
                // the getter does not return null.
                string description = value ?? (string)AppTranslator.AllTranslatedContent["Отсутствует"][AppTranslator.LanguageKey];
                Set(nameof(CurrentConnection), ref currentConnection, description);
            }
        }

        public string CurrentAction
        {
            get => currentAction;
            set => Set(nameof(CurrentAction), ref currentAction, value);
        }
    }
}
