/*
 * Serves as the view model for a meter's communication-interface page. It holds editable models
 * for the serial interfaces, the optical port, Ethernet and GSM. It exposes commands that either
 * read each section from the meter through DlmsManager.Instance, with a callback replacing the
 * bound model, or write the current model back. Expander commands flip per-section Visibility
 * values between Collapsed and Visible. The serial-interface list is rebuilt once at construction
 * and again on the UI dispatcher whenever a MeterTypeChangedEvent arrives through the default
 * Messenger. RestoreState copies saved state from another instance back into this one.
 */
using System;
using System.Collections.Generic;
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using DLMSClient.Net;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using MainWindowLib;
using Meter_Config.Managers;
using Newtonsoft.Json;
using System.Windows;
using System.Net.NetworkInformation;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;

namespace Meter_Config.ViewModel
{
    /// <summary>
    /// OptOut makes Json.NET serialize every public member not marked JsonIgnore. The models and
    /// visibility states are saved this way, while every RelayCommand property is skipped through
    /// its JsonIgnore attribute.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class InterfaceViewModel : BaseVM, IRestorablePage
    {
        /// <summary>
        /// Serial interface models. This stays null until UpdateComponents finds a current meter, a
        /// read fills it, or RestoreState copies a list in.
        /// </summary>
        private List<HdlsModel> _hdlsModels;

        /// <summary>
        /// Ethernet
        /// </summary>
        private EthernetModel _ethernet = new EthernetModel();
        /// <summary>
        /// GSM settings. This is null until UpdateGsm gets a successful response or RestoreState
        /// supplies one, and WriteGPRS sends whatever value it holds at that moment.
        /// </summary>
        private GsmModel _model;
        /// <summary>
        /// All expandable sections start collapsed; only their expander commands or RestoreState
        /// change these values.
        /// </summary>
        private Visibility _ethVisibility = Visibility.Collapsed;
        private Visibility _gsmVisibility = Visibility.Collapsed;
        private Visibility _rsVisibility = Visibility.Collapsed;

        private OptoPortModel _optoport = new OptoPortModel();
        
        private Visibility _optoVisibility = Visibility.Collapsed;

        private Visibility _protocolVisibility = Visibility.Collapsed;

        /// <summary>
        /// These GSM fields start visible. After each GSM read, ChangeGsmParamsVisibility sets all
        /// five of them together.
        /// </summary>
        private Visibility _IpServerFieldVisibility = Visibility.Visible;                       
        private Visibility _LoginVisibility = Visibility.Visible;
        private Visibility _PasswordVisibility = Visibility.Visible;
        private Visibility _SMSCentreVisibility = Visibility.Visible;
        private Visibility _reloadGSMVisibility = Visibility.Visible;        

        public InterfaceViewModel()
        {
            // The Ethernet model is replaced only when the response reports IsOk, so a failed read
            // leaves the previously shown values in place.
            UpdateEthernet = new RelayCommand(() =>
            {
                Meter_Config.Managers.DlmsManager.Instance.
                    ReadEthernetSetup(response =>
                    {
                        if (response.IsOk)
                            Ethernet = new EthernetModel(response.Value);
                    });
            });

            EthExpanderCommand = new RelayCommand(() =>
            {
                EthVisibility = EthVisibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
            });
            RSExpanderCommand = new RelayCommand(RsVisibilityChanged);
            OptoExpanderCommand = new RelayCommand(OptoVisibilityChanged);
            GsmExpanderCommand = new RelayCommand(ChangeGsmVisibility);
            UpdateOpto = new RelayCommand(() =>
            {
                // Whatever ReadOpto passes to its callback becomes the bound Optoport. There is no
                // IsOk check on this path, unlike the Ethernet and GSM reads.
                Meter_Config.Managers.DlmsManager.Instance.ReadOpto(models => { Optoport = models; });
            });
            UpdateRS = new RelayCommand(() =>
            {
                // The callback result replaces the whole list, including any entries built by
                // UpdateComponents.
                Meter_Config.Managers.DlmsManager.Instance.ReadInterface(models => { HdlsModels = models; });
            });

            WriteRS = new RelayCommand(WriteRs);
            WriteOpto = new RelayCommand(WriteOptoSettings);
            ResetGsm = new RelayCommand(ResetModem);

            UpdateGPRS = new RelayCommand(UpdateGsm);

            // The stored GSM field is written as-is, with no validation step, unlike WriteEthernet
            // and WriteRS.
            WriteGPRS = new RelayCommand(() =>
            {
                Meter_Config.Managers.DlmsManager.Instance.SetGsmSetup(_model);
            });
            WriteEthernet = new RelayCommand(() =>
            {
                // The port is checked before sending. An invalid port produces only a status
                // message, and nothing is written to the meter.
                if (Ethernet.IsPortValid())
                    Meter_Config.Managers.DlmsManager.Instance.SetEthernetSetup(Ethernet);
                else
                    StatusPanelHelper.UpdateStatus("Недопустимый порт");
            });

            // The event can be sent from any thread. RunAsync schedules UpdateComponents on the UI
            // dispatcher, so HdlsModels changes there.
            Messenger.Default.Register<MeterTypeChangedEvent>(this, val =>
            {
                DispatcherHelper.RunAsync(UpdateComponents);
            });

            // This runs once at construction. It does nothing if no meter is selected yet, leaving
            // HdlsModels null.
            UpdateComponents();
        }

        /// <summary>
        /// Replaces the serial list with fresh models from GetHdlsModels, passing the current
        /// meter's IsSecondRsSupported flag. Any values previously read or edited in the list are
        /// discarded.
        /// </summary>
        private void UpdateComponents()
        {
            if (DlmsManager.Instance.CurrentMeter != null)
                HdlsModels = HdlsModel.GetHdlsModels(DlmsManager.Instance.CurrentMeter.IsSecondRsSupported);
        }


        public List<HdlsModel> HdlsModels
        {
            get => _hdlsModels;
            // Set stores the value and raises PropertyChanged only when the new value differs, so
            // bound views refresh on reassignment.
            set => Set(() => HdlsModels, ref _hdlsModels, value);
        }

        /// <summary>
        /// Считать настройки интерфейсов
        /// </summary>
        [JsonIgnore]
        public RelayCommand UpdateRS { get; set; }

        /// <summary>
        /// Считать настройки оптопорта
        /// </summary>
        [JsonIgnore]
        public RelayCommand UpdateOpto { get; set; }
        
        /// <summary>
        /// Resets the GSM modem through ResetModem. It has no JSON state, like the other commands.
        /// </summary>
        [JsonIgnore]
        public RelayCommand ResetGsm { get; set; }

        /// <summary>
        /// Записать в прибор интерфейсы
        /// </summary>
        [JsonIgnore]
        public RelayCommand WriteRS { get; set; }

        /// <summary>
        /// Записать настройки оптопорта
        /// </summary>
        [JsonIgnore]
        public RelayCommand WriteOpto { get; set; }

        /// <summary>
        /// Раскрыть/скрыть интерфейс
        /// </summary>
        [JsonIgnore]
        public RelayCommand RSExpanderCommand { get; set; }
        /// <summary>
        /// Раскрыть/скрыть оптопорт
        /// </summary>
        [JsonIgnore]
        public RelayCommand OptoExpanderCommand { get; set; }

        /// <summary>
        /// Раскрыть модел ethernet
        /// </summary>
        [JsonIgnore]
        public RelayCommand EthExpanderCommand { get; set; }
        /// <summary>
        /// Считать настройки интерфейса ethernet
        /// </summary>
        [JsonIgnore]
        public RelayCommand UpdateEthernet { get; set; }

        /// <summary>
        /// Раскрыть модул ьGSM
        /// </summary>
        [JsonIgnore]
        public RelayCommand GsmExpanderCommand { get; set; }
        /// <summary>
        /// Записать настройки интерфейса ethernet
        /// </summary>
        [JsonIgnore]
        public RelayCommand WriteEthernet { get; set; }
        /// <summary>
        /// Считать настройки gsm
        /// </summary>
        [JsonIgnore]
        public RelayCommand UpdateGPRS { get; set; }
        /// <summary>
        /// Записать настройки интерфейса gsm
        /// </summary>
        [JsonIgnore]
        public RelayCommand WriteGPRS { get; set; }

        #region Ethernet

        /// <summary>
        /// Replaced as a whole by a successful Ethernet read or by RestoreState; the write command
        /// sends this instance.
        /// </summary>
        public EthernetModel Ethernet
        {
            get => _ethernet;
            set => Set(() => Ethernet, ref _ethernet, value);
        }

        #endregion

        #region Optoport

        /// <summary>
        /// Bound optical-port settings. The object is created at construction, so it is never null
        /// unless a read callback assigns null.
        /// </summary>
        public OptoPortModel Optoport
        {
            get => _optoport;
            set => Set(() => Optoport, ref _optoport, value);
        }

        #endregion

        #region Visibility
        /// <summary>
        /// Each visibility below uses Set, so toggling it notifies the view immediately.
        /// </summary>
        public Visibility OptoVisibility
        {
            get => _optoVisibility;
            set => Set(() => OptoVisibility, ref _optoVisibility, value);
        }
        public Visibility RSVisibility
        {
            get => _rsVisibility;
            set => Set(() => RSVisibility, ref _rsVisibility, value);
        }
        public Visibility EthVisibility
        {
            get => _ethVisibility;
            set => Set(() => EthVisibility, ref _ethVisibility, value);
        }
        public Visibility ProtocolVisibility
        {
            get => _protocolVisibility;
            set => Set(() => ProtocolVisibility, ref _protocolVisibility, value);
        }

        public Visibility GsmVisibility
        {
            get => _gsmVisibility;
            set => Set(() => GsmVisibility, ref _gsmVisibility, value);
        }
        public Visibility IpServerFieldVisibility
        {
            get => _IpServerFieldVisibility;
            set => Set(() => IpServerFieldVisibility, ref _IpServerFieldVisibility, value);
        }
        public Visibility LoginVisibility
        {
            get => _LoginVisibility;
            set => Set(() => LoginVisibility, ref _LoginVisibility, value);
        }
        public Visibility PasswordVisibility
        {
            get => _PasswordVisibility;
            set => Set(() => PasswordVisibility, ref _PasswordVisibility, value);
        }
        public Visibility SMSCentreVisibility
        {
            get => _SMSCentreVisibility;
            set => Set(() => SMSCentreVisibility, ref _SMSCentreVisibility, value);
        }
        /// <summary>
        /// The lowercase name is the binding path, so any view binding must use the same spelling.
        /// </summary>
        public Visibility reloadGSMVisibility
        {
            get => _reloadGSMVisibility;
            set => Set(() => reloadGSMVisibility, ref _reloadGSMVisibility, value);
        }
        #endregion

        #region Language
        /// <summary>
        /// Looks up the table first by source phrase, then by the current LanguageKey, and appends
        /// a colon. Titles without a colon use GetTranslatedString instead. Every title is
        /// recomputed on each read, so it follows the language in effect at that time.
        /// </summary>
        public string InterfacesTitle
        {
            get => AppTranslator.AllTranslatedContent["Интерфейсы"][AppTranslator.LanguageKey] + ":";
        }
        public string OptoTitle
        {
            get => AppTranslator.GetTranslatedString("Оптопорт");
        }
        public string ReadFromMeterTitle
        {
            get => AppTranslator.GetTranslatedString("Считать из прибора");
        }
        public string WriteToMeterTitle
        {
            get => AppTranslator.GetTranslatedString("Записать в прибор");
        }
        /// <summary>
        /// The colon and no-colon properties translate the same phrase, so both must exist in the
        /// translation table under that exact key.
        /// </summary>
        public string IntercharacterTimeoutColonTitle
        {
            get => AppTranslator.AllTranslatedContent["Межсимвольный таймаут, мс"][AppTranslator.LanguageKey] + ":";
        }
        public string IntercharacterTimeoutTitle
        {
            get => AppTranslator.GetTranslatedString("Межсимвольный таймаут, мс");
        }
        public string InterframeTimeoutColonTitle
        {
            get => AppTranslator.AllTranslatedContent["Межкадровый таймаут, с"][AppTranslator.LanguageKey] + ":";
        }
        public string InterframeTimeoutTitle
        {
            get => AppTranslator.GetTranslatedString("Межкадровый таймаут, с");
        }
        public string OperatorTitle
        {
            get => AppTranslator.AllTranslatedContent["Оператор"][AppTranslator.LanguageKey] + ":";
        }
        public string SignalLevelTitle
        {
            get => AppTranslator.AllTranslatedContent["Уровень сигнала"][AppTranslator.LanguageKey] + ":";
        }
        public string StatusTitle
        {
            get => AppTranslator.AllTranslatedContent["Статус"][AppTranslator.LanguageKey] + ":";
        }
        public string NetworkStateTitle
        {
            get => AppTranslator.AllTranslatedContent["Состояние сети"][AppTranslator.LanguageKey] + ":";
        }
        public string ServerIPTitle
        {
            get => AppTranslator.AllTranslatedContent["IP сервера"][AppTranslator.LanguageKey] + ":";
        }
        public string AccessPointSettingsTitle
        {
            get => AppTranslator.AllTranslatedContent["Настройки точки доступа"][AppTranslator.LanguageKey] + ":";
        }
        public string AccessPointTitle
        {
            get => AppTranslator.AllTranslatedContent["Точка доступа"][AppTranslator.LanguageKey] + ":";
        }
        public string LoginTitle
        {
            get => AppTranslator.AllTranslatedContent["Логин"][AppTranslator.LanguageKey] + ":";
        }
        public string PasswordTitle
        {
            get => AppTranslator.AllTranslatedContent["Пароль"][AppTranslator.LanguageKey] + ":";
        }
        public string SMSCenterTitle
        {
            get => AppTranslator.AllTranslatedContent["SMS-центр"][AppTranslator.LanguageKey] + ":";
        }
        public string ModemModeTitle
        {
            get => AppTranslator.AllTranslatedContent["Режим модема"][AppTranslator.LanguageKey] + ":";
        }
        public string PortTitle
        {
            get => AppTranslator.AllTranslatedContent["Порт"][AppTranslator.LanguageKey] + ":";
        }
        public string ClientIPTitle
        {
            get => AppTranslator.AllTranslatedContent["IP клиента"][AppTranslator.LanguageKey] + ":";
        }
        public string InterfaceSettingsTitle
        {
            get => AppTranslator.AllTranslatedContent["Настройки интерфейса"][AppTranslator.LanguageKey] + ":";
        }
        public string GeneralTCPSettingsTitle
        {
            get => AppTranslator.AllTranslatedContent["Основные настройки TCP/IP"][AppTranslator.LanguageKey] + ":";
        }
        public string MacTitle
        {
            get => AppTranslator.AllTranslatedContent["MAC-адрес"][AppTranslator.LanguageKey] + ":";
        }
        public string IpAddressTitle
        {
            get => AppTranslator.AllTranslatedContent["IP-адрес"][AppTranslator.LanguageKey] + ":";
        }
        public string SubnetMaskTitle
        {
            get => AppTranslator.AllTranslatedContent["Маски подсети"][AppTranslator.LanguageKey] + ":";
        }
        public string IPGatewayAddressTitle
        {
            get => AppTranslator.AllTranslatedContent["Адреса шлюза"][AppTranslator.LanguageKey] + ":";
        }
        public string PortOfIncomingConnectionsTitle
        {
            get => AppTranslator.AllTranslatedContent["Порт входящих подключений"][AppTranslator.LanguageKey] + ":";
        }
        public string RemoteServerAddressTitle
        {
            get => AppTranslator.AllTranslatedContent["Адрес сервера удаленного"][AppTranslator.LanguageKey] + ":";
        }
        public string RemoteServerPortTitle
        {
            get => AppTranslator.AllTranslatedContent["Порт сервера"][AppTranslator.LanguageKey] + ":";
        }
        public string TCPInactivityTimeoutOfRemoteTitle
        {
            get => AppTranslator.AllTranslatedContent["Время неактивности канала, c"][AppTranslator.LanguageKey] + ":";
        }
        #region KF
        /// <summary>
        /// Titles for the GSM layout shown for the meter variant handled in UpdateGsm.
        /// </summary>
        public string ModeTitle
        {
            get => AppTranslator.AllTranslatedContent["Режим"][AppTranslator.LanguageKey] + ":";
        }
        public string ReloadGSMTitle
        {
            get => AppTranslator.GetTranslatedString("Перезагрузка модема");
        }
        public string ServerModeParametersTitle
        {
            get => AppTranslator.GetTranslatedString("Параметры режима сервера");
        }
        public string Socket1OptionsTitle
        {
            get => AppTranslator.GetTranslatedString("Параметры сокета №1 в режиме клиента");
        }
        public string Socket2OptionsTitle
        {
            get => AppTranslator.GetTranslatedString("Параметры сокета №2 в режиме клиента");
        }
        #endregion
        #endregion
        /// <summary>
        /// Bound GSM model, assigned by UpdateGsm on a successful read and by RestoreState.
        /// </summary>
        public GsmModel Model
        {
            get => _model;
            set => Set(() => Model, ref _model, value);
        }

        private void WriteOptoSettings()
        {
            Meter_Config.Managers.DlmsManager.Instance.SetOpto(Optoport);
        }

        /// <summary>
        /// Validates every entry before sending anything. The first address that fails
        /// IsAddresValid stops the whole write, and a status message names that address. If
        /// HdlsModels is null, validation is skipped and the null list is passed on.
        /// </summary>
        private void WriteRs()
        {
            if (HdlsModels != null)
            {
                foreach (HdlsModel model in HdlsModels)
                {
                    if (!model.IsAddresValid)
                    {
                        StatusPanelHelper.UpdateStatus($"Адрес {model.Address} вне диапазона доступных адресов");
                        return;
                    }
                }
            }

            Meter_Config.Managers.DlmsManager.Instance.SetInterface(HdlsModels);
        }

        private void RsVisibilityChanged()
        {
            RSVisibility = RSVisibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OptoVisibilityChanged()
        {
            OptoVisibility = OptoVisibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
        }

        private void ChangeGsmVisibility()
        {
            GsmVisibility = GsmVisibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Shows or hides the server IP, login, password, SMS centre and modem-reload fields as one
        /// group. True collapses all five, and false makes all five visible.
        /// </summary>
        private void ChangeGsmParamsVisibility(bool isCurrentMeterKF)
        {

            if (isCurrentMeterKF)
            {
                IpServerFieldVisibility = Visibility.Collapsed;
                LoginVisibility = Visibility.Collapsed;
                PasswordVisibility = Visibility.Collapsed;
                SMSCentreVisibility = Visibility.Collapsed;
                reloadGSMVisibility = Visibility.Collapsed;
            }
            else
            {
                IpServerFieldVisibility = Visibility.Visible;
                LoginVisibility = Visibility.Visible;
                PasswordVisibility = Visibility.Visible;
                SMSCentreVisibility = Visibility.Visible;
                reloadGSMVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The read result is handled in order. First, a successful response whose otherInfo
        /// matches the GSM module error text is reported and handled no further, so visibility and
        /// Model stay unchanged. Next, field visibility is set from the meter type even when the
        /// read failed. Finally, Model is replaced only on success.
        /// </summary>
        private void UpdateGsm()
        {
            Meter_Config.Managers.DlmsManager.Instance.ReadGsmSetup(response =>
            {
                if (response.IsOk)
                {
                    // The response text is compared with ErrorDescription from a freshly created
                    // ModuleGSMException. This is a plain string comparison.
                    if (response.Value.otherInfo.Equals(new ModuleGSMException().ErrorDescription))
                    {
                        StatusPanelHelper.UpdateStatus(new ModuleGSMException().ErrorDescription);
                        return;
                    }
                }

                // Only a current meter of type KFSinglePhase gets the reduced GSM field set. Every
                // other meter type, and a null current meter, shows all fields.
                if (Meter_Config.Managers.DlmsManager.Instance.CurrentMeter is  DLMSClient.Net.MeterVariants.KFSinglePhase)
                {
                    ChangeGsmParamsVisibility(true);
                }
                else
                {
                    ChangeGsmParamsVisibility(false);
                }

                if (response.IsOk)
                    Model = new GsmModel(response.Value);                                
            });
        }
       
        private void ResetModem()
        {
            Meter_Config.Managers.DlmsManager.Instance.ResetModem();
        }

        /// <summary>
        /// The argument is cast with "as", so null or any other type is ignored without error.
        /// Ethernet, the Ethernet, GSM and serial-interface visibilities, Model and HdlsModels are
        /// copied from the stored instance. Optoport, OptoVisibility and the five GSM field
        /// visibilities keep their current values.
        /// </summary>
        public void RestoreState(object value)
        {
            InterfaceViewModel storedObject = value as InterfaceViewModel;

            if (storedObject != null)
            {
                Ethernet = storedObject.Ethernet;
                EthVisibility = storedObject.EthVisibility;

                GsmVisibility = storedObject.GsmVisibility;

                RSVisibility = storedObject.RSVisibility;
                Model = storedObject.Model;

                // Replaces the list built at construction with the saved one, even if the saved
                // list is null.
                HdlsModels = storedObject.HdlsModels;

                RSVisibility = storedObject.RSVisibility;
            }
        }
    }
}
