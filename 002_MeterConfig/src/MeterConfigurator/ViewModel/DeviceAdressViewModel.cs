/*
 * Holds the settings that choose how a meter's server address is formed, either from an
 * AddressModel or from a SerialModel. Load builds the view model and assigns the saved values
 * through the property setters. Each of those setters calls Save on the new value immediately, so
 * later edits are saved the same way. GetActiveModel returns whichever model matches the selected
 * item's type.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using DLMSClient.Net.BaseTypes;
using GalaSoft.MvvmLight;
using Meter_Config.Models;
using Newtonsoft.Json;

namespace Meter_Config.ViewModel
{
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class DeviceAdressViewModel : ObservableObject
    {
        ServerAddressItem selectedAddressItem;
        List<ServerAddressItem> _serverAddressItems;
        public List<ServerAddressItem> ServerAddressItems
        {
            get
            {
                return _serverAddressItems;
            }
            set
            {
                Set(nameof(ServerAddressItems), ref _serverAddressItems, value);
            }
        }
        public SerialModel SerialNumber
        {
            get
            {
                return serialNumber;
            }
            set
            {
                Set(nameof(SerialNumber), ref serialNumber, value);
                serialNumber.Save();
            }
        }
        public AddressModel ServerFromAddress
        {
            get
            {
                return serverFromAddress;
            }
            set
            {
                Set(nameof(ServerFromAddress), ref serverFromAddress, value);
                serverFromAddress.Save();
            }
        }

        /// <summary>
        /// This is "Gateway" when the view model is built for a gateway and empty otherwise. It is
        /// the key every ServerAddressItem here receives.
        /// </summary>
        public string SaveKey { get; }

        /// <summary>
        /// Each title looks up the translation of a fixed label for the current language and
        /// appends a colon.
        /// </summary>
        public string ServerAddressTitle => AppTranslator.AllTranslatedContent["Адрес сервера"][AppTranslator.LanguageKey] + ":";

        public string SerialNumberTitle => AppTranslator.AllTranslatedContent["Серийный номер"][AppTranslator.LanguageKey] + ":";

        public string LogicalAddressTitle => AppTranslator.AllTranslatedContent["Логический адрес"][AppTranslator.LanguageKey] + ":";

        public string PhysicalAddressTitle => AppTranslator.AllTranslatedContent["Физический адрес"][AppTranslator.LanguageKey] + ":";

        public string AddressSizeTitle => AppTranslator.AllTranslatedContent["Размер адреса"][AppTranslator.LanguageKey] + ":";

        /// <summary>
        /// These non-null defaults mean the serial and address properties return a model before
        /// Load assigns the saved ones.
        /// </summary>
        SerialModel serialNumber = new SerialModel();
        AddressModel serverFromAddress = new AddressModel();

        public DeviceAdressViewModel(bool forGateway)
        {
            // SaveKey must be set before the items below are created, because each item receives
            // it.
            SaveKey = (forGateway) ? "Gateway" : "";
            ServerAddressItems = new List<ServerAddressItem>
                {
                    new ServerAddressItem(ServerAddress.ServerAddressFromAddress, SaveKey),
                    new ServerAddressItem(ServerAddress.ServerAddressFromSerial, SaveKey),
                };
        }

        public static DeviceAdressViewModel Load(bool forGateway)
        {
            // This repeats the constructor's key choice, so the models and the selected item are
            // loaded with the same key the constructor gave the items.
            string saveKey = (forGateway) ? "Gateway" : "";

            var vm = new DeviceAdressViewModel(forGateway);
            vm.SerialNumber = SerialModel.Load(saveKey);
            vm.ServerFromAddress = AddressModel.Load(saveKey);
            // Assigning through the setter raises change notification and saves the loaded item
            // straight back.
            vm.SelectedAddressItem = ServerAddressItem.Load(saveKey);
            return vm;
        }

        public ServerAddressItem SelectedAddressItem
        {
            get
            {
                return selectedAddressItem;
            }
            set
            {
                Set(nameof(SelectedAddressItem), ref selectedAddressItem, value);
                selectedAddressItem?.Save();
            }
        }

        public IServerModel GetActiveModel()
        {
            IServerModel model = null;

            // Only the two known address types map to a model; any other type leaves the result
            // null.
            switch (SelectedAddressItem.Type)
            {
                case ServerAddress.ServerAddressFromAddress:
                    model = ServerFromAddress;
                    break;
                case ServerAddress.ServerAddressFromSerial:
                    model = SerialNumber;
                    break;
            }

            return model;
        }
    }
}
