/*
 * Settings model, serialized as XML, that holds one password. Through the IDataErrorInfo indexer
 * it reports a validation message while the password is null or empty, and an empty string once it
 * is set.
 */
using System.Collections.Generic;
using Meter_Config.Properties;
using System.Configuration;

namespace Meter_Config.ViewModel
{
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class CustomPasswordModel : BaseSettingsModel, System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// Password is the only property listed for validation, and it is the only case the indexer
        /// checks.
        /// </summary>
        public override List<string> ValidatedProperties => new List<string>() { nameof(Password) };

        private string _password = string.Empty;
        public string Password
        {
            get => _password;
            set => Set(ref _password, value);
        }

        public string Error => throw new System.NotImplementedException();

        public override string this[string columnName]
        {
            get
            {
                string result = string.Empty;

                // Any other column name falls through to the empty result, which means no error.
                switch (columnName)
                {
                    case nameof(Password):
                        if (string.IsNullOrEmpty(Password))
                            result = "Не указан пароль";
                        else
                            result = string.Empty;
                        break;
                    default:
                        break;
                }

                return result;
            }
        }
    }
}
