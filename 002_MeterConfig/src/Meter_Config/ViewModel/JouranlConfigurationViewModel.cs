/*
 * Backs the journal-reset page. It shows a checkbox list built by JournalListViewModel in reset
 * mode and, when the reset command runs, sends the journal types the user ticked to DlmsManager.
 */
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.DlmsEventsProfiles;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Meter_Config.Managers;
using Newtonsoft.Json;

namespace Meter_Config.ViewModel
{
    public class JouranlConfigurationViewModel : BaseVM
    {           
        #region LanguageContent

        public string JournalsConfigurationTitle
        {
            get => AppTranslator.GetTranslatedString("Конфигурирование журналов :");
        }
        public string ResetJournalsTitle
        {
            get => AppTranslator.GetTranslatedString("Сброс журналов");
        }
        public string ListJournalsResetTitle
        {
            get => AppTranslator.GetTranslatedString("Список журналов для сброса:");
        }
        public string ResetTitle
        {
            get => AppTranslator.GetTranslatedString("Сброс");
        }
        #endregion
        /// <summary>
        /// This list is built when the view model is constructed, and building it reads
        /// CurrentMeter. A meter must therefore be selected before this page's view model is
        /// created.
        /// </summary>
        public JournalListViewModel JournalListModel { get; set; } = new JournalListViewModel(true);
        public RelayCommand ResetJournals { get;  }        

        public JouranlConfigurationViewModel()
        {
            ResetJournals = new RelayCommand(() =>
            {
                DlmsManager.Instance.ResetJournals(JournalListModel.GetModes());
            });
        }
    }
}
