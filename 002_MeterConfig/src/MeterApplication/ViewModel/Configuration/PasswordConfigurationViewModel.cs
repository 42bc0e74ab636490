/*
 * Lets the user pick a client type and set that client's password on the meter. The combo box
 * shows translated labels taken from _description. The write command first checks that the two
 * entries match, then turns the chosen label back into a PasswordType by searching the same map,
 * and finally calls DlmsManager.SetPassword.
 */
using System.Collections.Generic;
using System.Linq;
using DLMSClient.Net.BaseTypes;
using GalaSoft.MvvmLight.Command;
using Meter_Config.Managers;
using MainWindowLib;

namespace Meter_Config.ViewModel.Configuration
{
    public class PasswordConfigurationViewModel :BaseVM
    {
        public CustomPasswordModel Password { get; set; }=new CustomPasswordModel();
        public CustomPasswordModel PasswordConfirm { get; set; }=new CustomPasswordModel();
        public List<string> ComboBoxItems { get; set; }
        /// <summary>
        /// This is a plain auto-property with no change notification: the view can write to it, but
        /// a value set from code is not pushed back to the view.
        /// </summary>
        public string SelectedValue { get; set; }
        public string WriteToMeterTitle
        {
            get => AppTranslator.GetTranslatedString("Записать в прибор");
        }
        public string PasswordChangeTitle
        {
            get => AppTranslator.GetTranslatedString("Смена паролей :");
        }
        public string ClientTypeTitle
        {
            get => AppTranslator.GetTranslatedString("Тип клиента:");
        }
        public string PasswordTitle
        {
            get => AppTranslator.GetTranslatedString("Пароль:");
        }
        public string PasswordConfirmTitle
        {
            get => AppTranslator.GetTranslatedString("Подтверждение пароля :");
        }
        /// <summary>
        /// Labels are translated once, when the instance is built. The combo items and the lookup
        /// in WritePassword both use these stored strings, so they keep matching each other.
        /// </summary>
        private Dictionary<PasswordType, string> _description = new Dictionary<PasswordType, string>
    {
        {PasswordType.Reader, AppTranslator.GetTranslatedString("Чтение") },
        {PasswordType.Configurator, AppTranslator.GetTranslatedString("Конфигурирование") },
    };

        public RelayCommand WritePassword { get; set; }

        public PasswordConfigurationViewModel()
        {
            
            ComboBoxItems = _description.Values.ToList();
            SelectedValue = ComboBoxItems.First();

            WritePassword = new RelayCommand(() =>
            {
                // Nothing is sent unless both entries match; a mismatch only shows a status
                // message.
                if (Password.Password != PasswordConfirm.Password)
                {
                    StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Введенные пароли не совпадают"));
                }
                else
                {
                    // If SelectedValue matches no label, for example when it is null, the loop
                    // ends without sending anything and without any message.
                    foreach (var item in _description)
                    {
                        if (item.Value.Equals(SelectedValue))
                        {
                            DlmsManager.Instance.SetPassword(item.Key, Password.Password);
                            break;
                        }
                    }
                }
            });
        }
    }
}
