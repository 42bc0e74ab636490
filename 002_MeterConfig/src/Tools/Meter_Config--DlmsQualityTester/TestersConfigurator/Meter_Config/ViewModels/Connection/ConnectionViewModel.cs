/*
 * Drives the connection page. It holds one settings model per link type, plus the server-address,
 * access-level and gateway models and the persisted timeouts. Connect runs on a worker task:
 * ConfigureClient validates the chosen models and passes link, access level, password, server
 * address and timeouts to DlmsManager. It then connects at once or, in TCP server mode, waits for
 * DlmsManager's ClientConnected event. A gateway connect configures the gateway, disconnects and
 * reconnects normally. Messenger messages keep the page buttons and the shared right-hand button
 * in step with the connection state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using DLMSClient.Net;
using DLMSClient.Net.BaseTypes;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Meter_Config.Managers;
using Meter_Config.Models;
using Meter_Config.Properties;
using MeterManagerDataBase;

namespace Meter_Config.ViewModel
{
    public class ConnectionViewModel : BaseVM
    {
        /// <summary>
        /// The constructor casts the injected interface to this concrete type, so passing any other
        /// IFrameNavigationService implementation makes construction throw InvalidCastException.
        /// </summary>
        private readonly MainWindowLib.FrameNavigationService navigationService;
        public ConnectionViewModel(MainWindowLib.IFrameNavigationService navigationService)
        {
            this.navigationService = (MainWindowLib.FrameNavigationService)navigationService;
            // Models must be loaded before the commands below are built, because
            // UpdatePortsCommand and its siblings bind to methods of the RS, Opto and GSM
            // instances that exist at that moment.
            LoadDefaults();
            ClientTypeModel = new ClientTypeViewModel();
            // On every manager state change, the right-hand button is sent again as visible, with
            // its enabled flag recomputed from IsDeviceFree.
            Messenger.Default.Register<ManagerStateChanged>(this, (value) =>
            {
                Messenger.Default.Send(new MainWindowLib.RightButtonConfiguration
                {
                    IsVisible = true,
                    IsEnabled = IsDeviceFree
                });
            });
            // On a connection change, the button title switches between Connect and Disconnect.
            // ConnectVisibility and DisconnectVisibility are set opposite to each other, so only
            // one of the two page buttons shows.
            Messenger.Default.Register<Models.IsConnectedChanged>(this, (obj) =>
            {
                Messenger.Default.Send(new MainWindowLib.RightButtonConfiguration
                {
                    Title = obj.IsConnected ? LocalizableStrings.Disconnect : LocalizableStrings.Connect,
                    IsVisible = true,
                    IsEnabled = IsDeviceFree
                });
                ConnectVisibility = obj.IsConnected ? Visibility.Collapsed : Visibility.Visible;
                DisconnectVisibility = obj.IsConnected ? Visibility.Visible : Visibility.Collapsed;
            });
            ConnectionsItems = ConnectionItem.GetTypesOfConnection();

            UpdatePortsCommand = new RelayCommand(RS.UpdatePortsList);
            UpdateOptoPortsCommand = new RelayCommand(Opto.UpdatePortsList);
            UpdatePortsGsmCommand = new RelayCommand(GSM.UpdatePortsList);
            ConnectClickedCommand = new RelayCommand(() => ConnectClicked());
            TestClickedCommand = new RelayCommand(TestClicked);
            ResetClickedCommand = new RelayCommand(ResetClicked);
            OpenDeviceManagerCommand = new RelayCommand(OpenDeviceManager);
            DisconnectClickedCommand = new RelayCommand(DisconnectClicked);

            // ConnectVisibility doubles as the connected flag here: visible means not connected,
            // so the button connects; otherwise it disconnects.
            Messenger.Default.Register<MainWindowLib.StatusBarButtonClickedMessage>(this, obj =>
            {
                if (ConnectVisibility == Visibility.Visible)
                    ConnectClicked();
                else
                    DisconnectClicked();
            });
        }

        /// <summary>
        /// Replaces every connection-related model with one loaded from saved settings; it runs at
        /// construction and after a reset.
        /// </summary>
        private void LoadDefaults()
        {
            SelectedConnection = ConnectionItem.Load();
            DeviceAdressModel = DeviceAdressViewModel.Load(false);
            GatewayModel = GatewayViewModel.Load();
            TCP = TCPModel.Load();
            Opto = OptoModel.Load();
            GSM = GsmConnectionModel.Load();
            RS = RSModel.Load();
            RF433 = DongleModel.Load();
        }

        private void DisconnectClicked()
        {
            DlmsManager.Instance.Disconnect(false);
        }

        private void OpenDeviceManager()
        {
            // UseShellExecute is needed because an .msc snap-in is opened through the shell rather
            // than started as an executable.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("devmgmt.msc") { UseShellExecute = true });
        }

        public void ResetClicked()
        {
            // Restores the stored connection settings to their defaults, then reloads the models
            // so the page shows those defaults.
            Properties.ConnectionSettings.Default.Reset();
            LoadDefaults();
        }

        public void TestClicked()
        {
            // A test needs the same client configuration as a real connect; on failure
            // ConfigureClient has already posted a status message.
            if (!ConfigureClient())
                return;

            DlmsManager.Instance.TestConnection(status => { });
        }

        /// <summary>
        /// Builds the list of models to validate in a fixed order: index 0 is the link model, index
        /// 1 the server-address model, then a password model if one applies. It returns true only
        /// once ConfigureDLMS has not thrown. With forGateway, the gateway's address model and
        /// password are used with high-level security. Every failure path posts a status message
        /// and returns false.
        /// </summary>
        public bool ConfigureClient(bool forGateway = false)
        {
            List<BaseSettingsModel> models = new List<BaseSettingsModel>();

            //Настройки интерфейса
            IConnectionModel selectedConnectionModel = null;
            if (SelectedConnection != null)
            {
                // A connection type not listed here leaves the model null, which fails just below.
                switch (SelectedConnection.Type)
                {
                    case ConnectionTypes.ConnectionRS:
                        selectedConnectionModel = RS;
                        break;
                    case ConnectionTypes.ConnectionTCP:
                        selectedConnectionModel = TCP;
                        break;
                    case ConnectionTypes.ConnectionOpto:
                        selectedConnectionModel = Opto;
                        break;
                    case ConnectionTypes.ConnectionGSM:
                        selectedConnectionModel = GSM;
                        break;
                    case ConnectionTypes.ConnectionRF433:
                        selectedConnectionModel = RF433;
                        break;
                }
            }

            if(selectedConnectionModel == null)
            {
                MainWindowLib.StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent[@"Не выбран тип подключения"][AppTranslator.LanguageKey]);
                return false;
            }

            models.Add((BaseSettingsModel)selectedConnectionModel);


            //Настройки адреса сервера
            var serverAdressModelToUse = (forGateway ? GatewayModel.DeviceAdressModel : DeviceAdressModel).GetActiveModel();
            models.Add((BaseSettingsModel)serverAdressModelToUse);

            //Настройки уровня доступа и пароля
            string password = string.Empty;
            AccessType authenticationType = AccessType.NoSecurity;
            if (forGateway)
            {
                authenticationType = AccessType.HighLevelSecurity;
                password = GatewayModel.Password.Password;
                models.Add(GatewayModel.Password);
            }
            else
            {
                authenticationType = ClientTypeModel.SelectedAuth.Type;
                switch (ClientTypeModel.SelectedAuth.Type)
                {
                    case AccessType.LowLevelSecurity:
                        password = ClientTypeModel.LLPassword.Password;
                        models.Add(ClientTypeModel.LLPassword);
                        break;
                    case AccessType.HighLevelSecurity:
                        password = ClientTypeModel.HLPassword.Password;
                        models.Add(ClientTypeModel.HLPassword);
                        break;
                }
            }

            // RF-433 addresses meters by serial only, so a numeric address model is rejected. The
            // serial is read from models[1], the address slot fixed by the insertion order above,
            // and given to DongleInterface. Clearing the list means the validation loop checks
            // nothing for RF-433.
            if (selectedConnectionModel == RF433)
            {
                if (serverAdressModelToUse is AddressModel)
                {
                    MainWindowLib.StatusPanelHelper.UpdateStatus("RF работает только по серийному номеру!");
                    return false;
                }
                var serialToUse = (models[1] as SerialModel).Serial;
                models.Clear();
                DongleInterface.meterNumber = serialToUse;
            }

            var isModelValid = true;
            // The non-short-circuit &= reads IsValid on every model even after one fails; an empty
            // list counts as valid.
            foreach (var curModel in models)
                isModelValid &= curModel.IsValid;

            if (!isModelValid)
            {
                MainWindowLib.StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent[@"Ошибка в параметрах"][AppTranslator.LanguageKey]);
                if (!navigationService.CurrentPageKey.Equals("ConnectionPage"))
                    navigationService.SelectPage("ConnectionPage");
                return false;
            }

            int interCommandTimeout = 0;
            int responceTimeout = 0;

            // Timeouts are kept as text. Unparsable text falls back to 1000 for the response
            // timeout and 0 for the inter-command timeout; for example, an empty ResponseTimeout
            // gives 1000.
            if (!int.TryParse(ResponseTimeout, out responceTimeout))
                responceTimeout = 1000;

            if (!int.TryParse(InterCommandTimeout, out interCommandTimeout))
                interCommandTimeout = 0;

            try
            {
                int serverAdress;
                try
                {
                    // If the address model throws while producing the numeric server address, 99
                    // is used and configuration continues.
                    serverAdress = serverAdressModelToUse.GetServerModel();
                }
                catch (Exception)
                {
                    serverAdress = 99;
                }

                DlmsManager.Instance.ConfigureDLMS(selectedConnectionModel.GetLinkInterface(), authenticationType, password, serverAdress,
                        responceTimeout, interCommandTimeout);
            }
            catch (Exception e)
            {
                // An error whose message contains the Russian phrase for "rejected the request" is
                // shown as no answer from the meter; any other error gets the generic
                // connection-error status.
                if (e.Message.Contains(@"отверг запрос"))
                {
                    MainWindowLib.StatusPanelHelper.UpdateStatus(@"Нет ответа от ПУ");
                }
                else
                {
                    MainWindowLib.StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при подключении"][AppTranslator.LanguageKey]);
                }
                return false;
            }

            return true;
        }

        public void ConnectClicked()
        {
            // The connect sequence runs on a new task so the caller, including the UI thread, is
            // not blocked; this entry point never connects as gateway.
            new Task(() => { ConnectCommand(); }).Start();
        }
        /// <summary>
        /// Configures the client, then connects now or, for TCP in server mode, announces the wait
        /// and defers Connect(string) until ClientConnected fires. It is also the re-entry point
        /// after gateway setup.
        /// </summary>
        private void ConnectCommand(bool isGateway = false)
        {
            if (!ConfigureClient(isGateway))
                return;

            if (SelectedConnection.Type == ConnectionTypes.ConnectionTCP && TCP.IsServer)
            {
                Messenger.Default.Send(ServerEvent.ServerWaitStart);
                // Removing the handler before adding it keeps a single subscription when Connect
                // is pressed repeatedly while waiting.
                DlmsManager.Instance.ClientConnected -= Connect;
                DlmsManager.Instance.ClientConnected += Connect;
                // The ClientConnected handler receives only the IP, so the gateway choice is
                // remembered here for it.
                _tcpClientIsGateway = isGateway;
            }
            else
            {
                Connect(isGateway);
            }
        }

        /// <summary>
        /// The gateway variant passes true and finishes in AfterGatewayConnect; the normal one
        /// finishes in AfterConnect.
        /// </summary>
        private void Connect(bool isGatewayConnect)
        {
            if (isGatewayConnect)
                DlmsManager.Instance.Connect(AfterGatewayConnect, true);
            else
                DlmsManager.Instance.Connect(AfterConnect);
        }

        /// <summary>
        /// Ignores the result flag and checks gateway support directly. If ConfigureGateway
        /// succeeds with the chosen gateway type and timeout, a task waits 3 s and disconnects.
        /// After the disconnect callback it waits 2 s more and calls ConnectCommand(false) to
        /// reconnect with the non-gateway settings. Otherwise it reports the failure; when the
        /// gateway is unsupported, it disconnects first and then reports.
        /// </summary>
        private void AfterGatewayConnect(bool result)
        {
            {
                if (DlmsManager.Instance.IsGatewaySupported)
                {
                    if (DlmsManager.Instance.ConfigureGateway(GatewayModel.GetGatewayType(), (uint)GatewayModel.Timeout, DlmsManager.Instance.GetCancellationToken()).IsOk)
                    {
                        new Task(() =>
                        {
                            Thread.Sleep(3000);
                            DlmsManager.Instance.Disconnect(true, () =>
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    Thread.Sleep(2000);
                                    ConnectCommand(false);
                                });
                            });
                        }).Start();
                    }
                    else
                    {
                        MainWindowLib.StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Не удалось сконфигурировать шлюз"][AppTranslator.LanguageKey]);
                    }
                }
                else
                {
                    DlmsManager.Instance.Disconnect(true, ()=>
                    {
                        MainWindowLib.StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Коммуникационный шлюз не поддерживается"][AppTranslator.LanguageKey]);
                    });
                }
            }
        }
        /// <summary>
        /// Handles ClientConnected in TCP server mode. It stores the client's IP in DlmsManager,
        /// connects with the flag saved by ConnectCommand, then clears that flag so the next
        /// incoming client counts as a normal connect.
        /// </summary>
        private void Connect(string ip)
        {
            DlmsManager.Instance.SetIp(ip);
            Connect(_tcpClientIsGateway);
            _tcpClientIsGateway = false;
        }

        /// <summary>
        /// Navigates to the general page only on success, but requests a general-data refresh in
        /// both cases.
        /// </summary>
        private void AfterConnect(bool result)
        {
            if (result)
            {
                if (!navigationService.CurrentPageKey.Equals("GeneralPage"))
                    navigationService.SelectPage("GeneralPage");
            }
            Messenger.Default.Send(new GeneralDataUpdateMessage());
        }

        /// <summary>
        /// Every assignment, including from LoadDefaults, saves the chosen item; a null value is
        /// stored but not saved.
        /// </summary>
        public ConnectionItem SelectedConnection
        {
            get => selectedConnection;
            set
            {
                Set(ref selectedConnection, value);
                selectedConnection?.Save();
            }
        }

        public RSModel RS
        {
            get => rs;
            set => Set(ref rs, value);
        }

        public OptoModel Opto
        {
            get => opto;
            set => Set(ref opto, value);
        }

        public TCPModel TCP
        {
            get => tcp;
            set => Set(ref tcp, value);
        }

        public GsmConnectionModel GSM
        {
            get => gsm;
            set => Set(ref gsm, value);
        }

        public DongleModel RF433
        {
            get => rf433;
            set => Set(ref rf433, value);
        }

        /// <summary>
        /// Each change is written to ConnectionSettings and saved immediately; ConfigureClient
        /// parses the text later.
        /// </summary>
        public string ResponseTimeout
        {
            get => responseTimeout;
            set
            {
                Set(ref responseTimeout, value);
                ConnectionSettings.Default.ResponceTimeout = value;
                ConnectionSettings.Default.Save();
            }
        }

        public string InterCommandTimeout
        {
            get => interCommandTimeout;
            set
            {
                Set(ref interCommandTimeout, value);
                ConnectionSettings.Default.InterCommandTimeout = value;
                ConnectionSettings.Default.Save();
            }
        }

        public Visibility ConnectVisibility
        {
            get => connectVisibility;
            set => Set(ref connectVisibility, value);
        }
        public Visibility DisconnectVisibility
        {
            get => disconnectVisibility;
            set => Set(ref disconnectVisibility, value);
        }

        public string CurrentConnectionType { get; set; }
        public List<ConnectionItem> ConnectionsItems { get => _connectionsItems; set => Set(ref _connectionsItems, value); }

        public string LabelConnectionSettings => AppTranslator.AllTranslatedContent["Параметры подключения"][AppTranslator.LanguageKey] + ":";
        public string LabelConnectionType => AppTranslator.GetTranslatedString("Тип подключения :");

        public string OptoTitle => AppTranslator.GetTranslatedString("Оптопорт");

        public string RSTitle => AppTranslator.GetTranslatedString("RS-485");

        public string TCPTitle => AppTranslator.GetTranslatedString("TCP/IP");

        public string GSMTitle => AppTranslator.GetTranslatedString("GSM/CSD");

        public string RFTitle => AppTranslator.GetTranslatedString("RF-433");

        public string PortTitle => AppTranslator.AllTranslatedContent["Порт"][AppTranslator.LanguageKey] + @":";
        public string HostTitle => AppTranslator.AllTranslatedContent["Хост"][AppTranslator.LanguageKey] + @":";
        public string SpeedTitle => AppTranslator.AllTranslatedContent["Скорость"][AppTranslator.LanguageKey] + ":";
        public string NumberTitle => AppTranslator.AllTranslatedContent["Номер"][AppTranslator.LanguageKey] + ":";
        public string ServerModeTitle => AppTranslator.AllTranslatedContent["Режим сервера"][AppTranslator.LanguageKey] + ":";
        public string TimeoutTitle => AppTranslator.AllTranslatedContent["Тайм-ауты"][AppTranslator.LanguageKey] + ":";
        public string ResponseTitle => AppTranslator.AllTranslatedContent["ResponseMs"][AppTranslator.LanguageKey] + ":";

        public string ConnectTitle => AppTranslator.AllTranslatedContent["Подключиться"][AppTranslator.LanguageKey] + ":";

        public string DisconnectTitle => AppTranslator.AllTranslatedContent["Отключиться"][AppTranslator.LanguageKey] + ":";
        public string TestConnectionTitle => AppTranslator.AllTranslatedContent["Тестировать подключение"][AppTranslator.LanguageKey] + ":";
        public string ResetSettingsTitle => AppTranslator.AllTranslatedContent["Сброс параметров"][AppTranslator.LanguageKey] + ":";
        public string UpdatePortsTitle => AppTranslator.GetTranslatedString("Обновить");
        public string DeviceManagerTitle => AppTranslator.GetTranslatedString("Диспетчер устройств");

        public RelayCommand UpdatePortsCommand { get; }  
        public RelayCommand UpdateOptoPortsCommand { get; }
        public RelayCommand UpdatePortsGsmCommand { get; set; }
        public RelayCommand DisconnectClickedCommand { get; }
        public RelayCommand OpenDeviceManagerCommand { get; }
        public RelayCommand ConnectClickedCommand { get; }
        public RelayCommand TestClickedCommand { get; }
        public RelayCommand ResetClickedCommand { get; }
        public Visibility GatewayVisibility
        {
            get => _gatewayVisibility;
            set => Set(ref _gatewayVisibility, value);
        }
        public ClientTypeViewModel ClientTypeModel
        {
            get => _clientTypeModel;
            set => Set(ref _clientTypeModel, value);
        }
        public GatewayViewModel GatewayModel
        {
            get => _gatewayModel;
            set => Set(ref _gatewayModel, value);
        }
        public DeviceAdressViewModel DeviceAdressModel
        {
            get => _deviceAdressModel;
            set => Set(ref _deviceAdressModel, value);
        }

        /// <summary>
        /// Set by ConnectCommand when a TCP server-mode wait starts; read and then reset by
        /// Connect(string).
        /// </summary>
        private bool _tcpClientIsGateway = false;
        private ConnectionItem selectedConnection;
        private RSModel rs;
        private OptoModel opto;
        private TCPModel tcp;
        private DongleModel rf433;
        private GsmConnectionModel gsm;
        private string responseTimeout = ConnectionSettings.Default.ResponceTimeout;
        private string interCommandTimeout = ConnectionSettings.Default.InterCommandTimeout;
        private Visibility connectVisibility = Visibility.Visible;
        private Visibility disconnectVisibility = Visibility.Collapsed;
        private List<ConnectionItem> _connectionsItems;
        private Visibility _gatewayVisibility;
        private ClientTypeViewModel _clientTypeModel;
        private GatewayViewModel _gatewayModel;
        private DeviceAdressViewModel _deviceAdressModel;
    }
}
