/*
 * Holds the chosen gateway channel and its timeout, mapping display labels to GatewayType. Both
 * setters write straight to ConnectionSettings.Default and save it, so constructing the model,
 * which assigns them, also persists values. Load builds an instance from the saved settings.
 */
using DLMSClient.Net;
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight;
using Meter_Config.Properties;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Meter_Config.ViewModel
{
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class GatewayViewModel : BaseSettingsModel, System.ComponentModel.IDataErrorInfo
    {
        public CustomPasswordModel Password { get => _password; set => _password = value; }

        /// <summary>
        /// Display labels are the keys; GetGatewayType looks the selected label up here, and the
        /// constructors take GatewayOptions from these keys.
        /// </summary>
        private Dictionary<string, GatewayType> _description = new Dictionary<string, GatewayType>()
        {
            { "Ethernet <-> RS-485№1", GatewayType.EthernetOverRs485Port1},
            { "Ethernet <-> RS-485№2", GatewayType.EthernetOverRs485Port2},
            { "GSM <-> RS-485№1", GatewayType.GsmOverRs485Port1},
            { "GSM <-> RS-485№2", GatewayType.GsmOverRs485Port2},
        };

        private string _selectedGateway;
        private List<string> _gatewayOptions;
        private DeviceAdressViewModel _deviceAdressModel;

        public List<string> GatewayOptions
        {
            get => _gatewayOptions;
            set => Set(ref _gatewayOptions, value);
        }
        public DeviceAdressViewModel DeviceAdressModel
        {
            get => _deviceAdressModel;
            set => Set(ref _deviceAdressModel, value);
        }
        public string SelectedGateway
        {
            get => _selectedGateway;
            set
            {
                Set(ref _selectedGateway, value);

                // Persists on every assignment, including the ones made during construction.
                ConnectionSettings.Default.SelectedGateway = value;
                ConnectionSettings.Default.Save();
            }
        }

        /// <summary>
        /// Used as is only by the parameterless constructor, which never calls the setter, so this
        /// default is not saved.
        /// </summary>
        private int _timeout = 60;
        public int Timeout
        {
            get => _timeout;
            set
            {
                Set(ref _timeout, value);

                ConnectionSettings.Default.GatewayTimeout = value;
                ConnectionSettings.Default.Save();
            }
        }


        public string Error => throw new NotSupportedException();

        /// <summary>
        /// Throws KeyNotFoundException if SelectedGateway is not one of the labels, for instance a
        /// saved string that matches no key. The constructor accepts any non-empty saved string
        /// without checking it.
        /// </summary>
        public GatewayType GetGatewayType()
        {
            return _description[ SelectedGateway];
        }

        CustomPasswordModel _password = new CustomPasswordModel();

        public GatewayViewModel()
        {
            GatewayOptions = _description.Keys.ToList();
            SelectedGateway = GatewayOptions.First();

            DeviceAdressModel = DeviceAdressViewModel.Load(true);
        }
        /// <summary>
        /// A null or empty saved gateway falls back to the first label. Timeout is taken as given,
        /// with no range check.
        /// </summary>
        public GatewayViewModel(int timeout, string selectedGateway)
        {
            GatewayOptions = _description.Keys.ToList();
            
            // values stored in config
            if (string.IsNullOrEmpty(selectedGateway))
            {
                SelectedGateway = GatewayOptions.First();
            }
            else
            {
                SelectedGateway = selectedGateway;
            }

            Timeout = timeout;

            DeviceAdressModel = DeviceAdressViewModel.Load(true);
        }

        /// <summary>
        /// Passing the saved values to the constructor makes both setters write the same values
        /// back and save them again.
        /// </summary>
        internal static GatewayViewModel Load()
        {
            return new GatewayViewModel(ConnectionSettings.Default.GatewayTimeout, ConnectionSettings.Default.SelectedGateway);
        }
    }
}
