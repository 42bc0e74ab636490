/*
 * Shows the meter's passport data as a dictionary of items. Update asks DlmsManager for the data,
 * and the callback replaces Items. This happens when UpdateCommand runs, when any
 * GeneralDataUpdateMessage is sent through the default Messenger, and at once from the container
 * constructor. The JSON constructor skips that first fetch, so deserialized Items remain until the
 * next update. RestoreState copies Items from another instance.
 */
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using MainWindowLib;
using Meter_Config.Managers;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Meter_Config.ViewModel
{
    [JsonObject(MemberSerialization.OptOut)]
    public class GeneralDataViewModel : BaseVM, IRestorablePage
    {
        private Dictionary<string, string> items;

        private string _generalDataTitle;
        public string GeneralDataTitle
        {
            // The getter ignores the backing field and always returns the translation for the
            // current language, looked up by the source text.
            get => (string)AppTranslator.AllTranslatedContent["Общие данные"][AppTranslator.LanguageKey];
            set => Set(ref _generalDataTitle, value, false);
        }

        [PreferredConstructor]
        public GeneralDataViewModel(IFrameNavigationService service)
        {
            Update();
            UpdateCommand = new RelayCommand(Update);
            Messenger.Default.Register<GeneralDataUpdateMessage>(this, obj => Update());
        }

        [JsonConstructor]
        public GeneralDataViewModel()
        {
            UpdateCommand = new RelayCommand(Update);
            Messenger.Default.Register<GeneralDataUpdateMessage>(this, obj => Update());
        }



        
        public Dictionary<string, string> Items {
            get => items;
            set => Set(ref items, value, false);
        }

        [JsonIgnore]
        public RelayCommand UpdateCommand { get; }

        private void Update()
        {
            DlmsManager.Instance.GetPassportData(UpdateDataItems);
        }

        private void UpdateDataItems(PassportDataModel data)
        {
            // Assigns a new dictionary reference, which is what raises the change notification for
            // bindings.
            Items = data.GetDictionary();
        }

        /// <summary>
        /// A value that is not a GeneralDataViewModel is ignored, and Items keeps its current
        /// content.
        /// </summary>
        public void RestoreState(object value)
        {
            var from = value as GeneralDataViewModel;

            if (from != null)
            {
                Items = from.Items;
            }
        }
    }
}
