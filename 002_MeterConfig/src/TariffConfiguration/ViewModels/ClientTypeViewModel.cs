/*
 * Holds the DLMS client-type choice and the two password models for the connection settings page.
 * Choosing an access level through SelectedAuth persists it immediately. On construction, the last
 * saved choice is loaded and the three selectable access levels are listed.
 */
using DLMSClient.Net;
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;

namespace Meter_Config.ViewModel
{
    public class ClientTypeViewModel: ObservableObject
    {
        #region PrivateFields

        private List<AuthItem> _authItems;
        private AuthItem selectedAuth;
        #endregion PrivateFields

        #region Properties

        public List<AuthItem> AuthItems
        {
            get => _authItems;
            set => Set(ref _authItems, value);
        }

        public AuthItem SelectedAuth
        {
            get => selectedAuth;
            set
            {
                // Save runs on every assignment, even when Set found the same value. The value
                // must not be null, because Save is called on it.
                Set(ref selectedAuth, value);
                selectedAuth.Save();
            }
        }

        /// <summary>
        /// The colon is appended after translation, so the translation entries carry no
        /// punctuation.
        /// </summary>
        public string ClientTypeTitle => (string)AppTranslator.AllTranslatedContent["Тип клиента"][AppTranslator.LanguageKey] + ":";

        public string PasswordTitle => (string)AppTranslator.AllTranslatedContent["Пароль"][AppTranslator.LanguageKey] + ":";

        public CustomPasswordModel HLPassword { get; set; }

        public CustomPasswordModel LLPassword { get; set; }

        #endregion Properties

        public ClientTypeViewModel()
        {
            HLPassword = new CustomPasswordModel();
            LLPassword = new CustomPasswordModel();
            // Restoring the saved choice goes through the setter, so it is saved straight back.
            // This happens before AuthItems exists.
            SelectedAuth = AuthItem.Load();
            // The list holds Public, LowLevel and HighLevel in that order.
            AuthItems = new List<AuthItem>() { new AuthItem(AccessType.Public), new AuthItem(AccessType.LowLevel), new AuthItem(AccessType.HighLevel) };
        }
    }
}
