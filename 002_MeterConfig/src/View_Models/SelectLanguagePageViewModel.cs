/*
 * Backs the language selection page, exposing its localized title and an IsEnglish flag for
 * binding.
 */
using DLMSClient.Net.BaseTypes;
using System.Windows;

namespace Meter_Config.ViewModel
{
    public class SelectLanguagePageViewModel : BaseVM
    {
        #region PrivateFields

        private bool _isEnglish;

        #endregion PrivateFields

        #region Properties

        public bool IsEnglish
        {
            get => _isEnglish;
            set => Set(ref _isEnglish, value);
        }

        public string LanguageSelectionTitle => (string)AppTranslator.AllTranslatedContent["Выбор языка"][AppTranslator.LanguageKey];

        #endregion


        public SelectLanguagePageViewModel()
        {
            // The flag starts as the opposite of AppTranslator.IsRussian. Later changes to
            // IsEnglish here only update the field and raise PropertyChanged.
            IsEnglish = !AppTranslator.IsRussian;
        }


      
        private void EnFunc(object sender, RoutedEventArgs e)
        {
            
        }

        
    }
}
