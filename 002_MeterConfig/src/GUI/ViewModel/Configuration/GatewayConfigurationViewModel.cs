/*
 * Reads and writes a meter's gateway setup through DlmsManager. The _description map links each
 * combo-box label to a GatewayType and is used both ways: the option list comes from its keys, a
 * read maps the returned type back to its label, and a write maps the selected label to its type.
 * Timeout is held as text so the user can type freely, and it is parsed only when writing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight.Command;
using MainWindowLib;
using Meter_Config.Managers;

namespace Meter_Config.ViewModel.Configuration
{
    public class GatewayConfigurationViewModel: BaseVM
    {
        public RelayCommand ReadCommand { get; set; }
        public RelayCommand WriteCommand { get; set; }

        private string _timeout;
        public string Timeout
        {
            get => _timeout;
            set => Set(()=>Timeout, ref _timeout, value);
        }

        private string _status;
        public string Status
        {
            get => _status;
            set => Set(() => Status, ref _status, value);
        }

        public string GatewayModeTitle => AppTranslator.GetTranslatedString("Режим шлюза:");
        public string TimeoutTitle => AppTranslator.GetTranslatedString("Таймаут, с:");
        public string StatusTitle => AppTranslator.GetTranslatedString("Статус:");

        private List<string> _gatewayOptions;
        public List<string> GatewayOptions
        {
            get => _gatewayOptions;
            set => Set(() => GatewayOptions, ref _gatewayOptions, value);
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException if SelectedGateway is not one of the map's keys,
        /// for example when it is null.
        /// </summary>
        private GatewayType GetGatewayType()
        {
            return _description[SelectedGateway];
        }

        private readonly Dictionary<string, GatewayType> _description = new Dictionary<string, GatewayType>
        {
            {"Ethernet <-> RS-485№1", GatewayType.EthernetOverRs485Port1},
            {"Ethernet <-> RS-485№2", GatewayType.EthernetOverRs485Port2},
            {"GSM <-> RS-485№1", GatewayType.GsmOverRs485Port1},
            {"GSM <-> RS-485№2", GatewayType.GsmOverRs485Port2},
            {"Не активно", GatewayType.NotActive},
        };

        private string _selectedGateway;
        public string SelectedGateway
        {
            get => _selectedGateway;
            set => Set(() => SelectedGateway, ref _selectedGateway, value);
        }

        /// <summary>
        /// Turns the connection status reported by the meter into display text; only these four
        /// statuses have an entry.
        /// </summary>
        private readonly Dictionary<GatewayConnectionStatus, string> _statusDescription = new Dictionary<GatewayConnectionStatus, string>
        {
            { GatewayConnectionStatus.NotActive, "Не активен"},
            { GatewayConnectionStatus.Active, "Активен"},
            { GatewayConnectionStatus.ConfiguredForActivation, "Сконфигурирован на активацию" },
            { GatewayConnectionStatus.ConfiguredForDeactivation, "Сконфигурирован на деактивацию" },
        };

        public GatewayConfigurationViewModel()
        {
            GatewayOptions = _description.Keys.ToList();
            // The default selection is the last entry of the key list. It is set before any read,
            // so the combo box starts with a valid key.
            SelectedGateway = GatewayOptions.Last();
            ReadCommand = new RelayCommand(() =>
            {
                DlmsManager.Instance.ReadGatewayConfiguration(value =>
                {
                    Timeout = value.Timeout.ToString();
                    // This is a reverse lookup by value. Single throws if the meter returns a
                    // GatewayType that is not in _description. The values here are distinct, so a
                    // listed type always finds exactly one label.
                    SelectedGateway = _description.Single(val => val.Value.Equals(value.GatewayType)).Key;
                    // A status outside _statusDescription throws KeyNotFoundException here.
                    Status = _statusDescription[value.ConnectionStatus];
                });
            });

            WriteCommand = new RelayCommand(() =>
            {
                var time = 60u;
                // TryParse accepts only whole numbers in the uint range. For example, "30" writes
                // 30, while "-5", "1.5" or an empty box writes nothing and shows a status message
                // instead.
                if (uint.TryParse(Timeout, out time))
                {
                    // ConnectionStatus keeps its default value; a write fills in only the gateway
                    // type and the timeout.
                    DlmsManager.Instance.WriteGatewayConfiguration(new GatewayDeviceModel
                    {
                        GatewayType = GetGatewayType(),
                        Timeout = time
                    });
                }
                else
                {
                    StatusPanelHelper.UpdateStatus("Проверьте значение таймаута");
                }

            });
        }
    }
}
