/*
 * Builds the main window shell: the window title, the side menu tree, the status-bar commands, the
 * update banner and the server-mode banner. The constructor caches the language key first, because
 * the title and every menu caption built by ConfigureMenu index the translation table with it.
 * Other parts of the program reach it through the messenger. Server events toggle the server
 * banner, notification counts update the counter on the UI thread, and meter type changes enable
 * or disable the menu entries that depend on meter features. WindowLoaded finishes setup once the
 * view exists by wiring Stop and Reset, configuring the right button and opening the connection
 * page.
 */
using DLMSClient.Net.BaseTypes;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using MainWindowLib;
using Meter_Config.Managers;
using Meter_Config.Properties;
using Meter_Config.Utils;
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using UpdateLibrary;

namespace Meter_Config.ViewModel
{
    public class MainViewModel : BaseMainWindow
    {
        /// <summary>
        /// Connection settings page; ConfigureMenu creates it and WindowLoaded navigates to it, so
        /// ConfigureMenu must run first.
        /// </summary>
        private SubMenuItem defaultPage;

        public RelayCommand ShowLogCommand { get; set; }
        public RelayCommand WindowLoadedCommand { get; private set; }

        /// <summary>
        /// Update page, opened from the update banner's button and also listed under the settings
        /// menu.
        /// </summary>
        private SubMenuItem updatePage;
        /// <summary>
        /// Unlike the menu captions, these titles look up AppTranslator.LanguageKey on every get
        /// rather than the languageKey cached in the constructor.
        /// </summary>
        public string NewVersionAvailiableTitle => (string)AppTranslator.AllTranslatedContent["Доступна новая версия"][AppTranslator.LanguageKey];
        public string UpdateTitle => AppTranslator.GetTranslatedString("Обновить");
        public string ServerModeWaitingTitle => AppTranslator.GetTranslatedString("Режим сервера: ожидание подключения ПУ");
        public string StopServerModeTitle => AppTranslator.GetTranslatedString("Остановить");
        public string LogTitle => AppTranslator.GetTranslatedString("Лог");
        public string StopTitle => AppTranslator.GetTranslatedString("Стоп");
        public string ResetTitle => AppTranslator.GetTranslatedString("Сброс");
        public RelayCommand UpdateCommand { get; set; }
        public RelayCommand ShowHelpCommand { get; set; }

        private string windowTitle;

        /// <summary>
        /// Notifications page, shared by the main menu and the status bar's notification command.
        /// </summary>
        private MainMenuItem notificationPage;

        /// <summary>
        /// Update banner; it starts collapsed and becomes visible only when the update check
        /// reports an available update.
        /// </summary>
        private Visibility updateVisibility = Visibility.Collapsed;
        public Visibility UpdateVisibility
        {
            get => updateVisibility;
            set => Set(() => UpdateVisibility, ref updateVisibility, value);
        }
        /// <summary>
        /// These four entries, together with _telemetry, are kept as fields so UpdateMenuVisibility
        /// can switch them on or off by what the connected meter supports.
        /// </summary>
        SubMenuItem _gatewayConfiguration;
        SubMenuItem _currentReadingsConfiguration;
        SubMenuItem _thresholdsConfiguration;
        SubMenuItem _dayZonesConfiguration;

        public string WindowTitle
        {
            get => windowTitle;
            set => Set(() => WindowTitle, ref windowTitle, value);
        }

        public RelayCommand HideServerMode { get; set; }

        private Visibility serverModeVisibility = Visibility.Collapsed;
        public Visibility ServerModeVisibility
        {
            get => serverModeVisibility;
            set => Set(() => ServerModeVisibility, ref serverModeVisibility, value);
        }
        SubMenuItem _telemetry;

        public RelayCommand CloseUpdateCommand { get; set; }

        public MainViewModel(IFrameNavigationService navigationService) : base(navigationService)
        {
            // Must come before WindowTitle and ConfigureMenu, which both use languageKey as the
            // second index into the translation table.
            languageKey = AppTranslator.LanguageKey;
            ShowLogCommand = new RelayCommand(() => { DebugUtils.ShowLog(); });
            // Opening the update page also hides the banner, the same effect as
            // CloseUpdateCommand.
            UpdateCommand = new RelayCommand(() =>
            {
                Navigate(updatePage);
                UpdateVisibility = Visibility.Collapsed;
            });
            CloseUpdateCommand = new RelayCommand(() =>
            {
                UpdateVisibility = Visibility.Collapsed;
            });
            ShowHelpCommand = new RelayCommand(() => { DebugUtils.ShowHelp(); });
            // Broadcasts the stop request to whatever runs server mode; this view model also
            // receives ServerWaitStopServer through its own handler below, which collapses the
            // banner as well.
            HideServerMode = new RelayCommand( () =>
            {
                Messenger.Default.Send<ServerEvent>(ServerEvent.ServerWaitStopServer);
                ServerModeVisibility = Visibility.Collapsed;
            });
            
            // The window title ends with the executing assembly's version number.
            WindowTitle = $"{AppTranslator.AllTranslatedContent["Конфигуратор"][languageKey]} Garlania Tools v{ Assembly.GetExecutingAssembly().GetName().Version.ToString()}  "; ;

            WindowLoadedCommand = new RelayCommand(WindowLoaded);
            Title = "Garlania Tools";
            StatusPanelHelper.UpdateLeftItem(null, (string)AppTranslator.AllTranslatedContent["Подключение:"][languageKey]);
            InitialSideMenuWidth = 200;
            ConfigureMenu();
            // The manager is initialised with the current version, the handler is attached, and
            // only then is the check started, so a fast completion is not missed.
            UpdateManager.Instance.InitManager(Assembly.GetExecutingAssembly().GetName().Version, "");
            
            UpdateManager.Instance.UpdateCheckCompleted += UpdateCheckCompleted;
            UpdateManager.Instance.StartCheckUpdates();
            // ServerWaitStart shows the server banner and both stop events hide it; any other
            // server event leaves it unchanged.
            Messenger.Default.Register<ServerEvent>(this, (serverEvent) =>
            {
                switch (serverEvent)
                {
                    case ServerEvent.ServerWaitStart:
                        ServerModeVisibility = Visibility.Visible;
                        break;
                    case ServerEvent.ServerWaitStopServer:
                    case ServerEvent.ServerWaitStopUser:
                        ServerModeVisibility = Visibility.Collapsed;
                        break;
                    default:
                        break;
                }
            });
            Messenger.Default.Register<MeterNotificationCountChanged>(this, HandleNotifications);
            // The status bar's notification button opens the same page as the notification menu
            // item.
            StatusModel.NotificationCommand = new RelayCommand(() => Navigate(notificationPage));
        }

        /// <summary>
        /// The count message may come from a worker thread, so the counter update is sent to the UI
        /// thread.
        /// </summary>
        private void HandleNotifications(MeterNotificationCountChanged notificationCount)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(()=>UpdateMessagesCounter(notificationCount.Count));

        }
        /// <summary>
        /// Shows the banner only for AvailableUpdate, then detaches itself so that only the first
        /// completed check is handled.
        /// </summary>
        private void UpdateCheckCompleted(UpdateStatus status, UpdateInfo info)
        {
            if (status == UpdateStatus.AvailableUpdate)
            {
                UpdateVisibility = Visibility.Visible;
            }
            UpdateManager.Instance.UpdateCheckCompleted -= UpdateCheckCompleted;
        }

        public void WindowLoaded()
        {
            // Stop cancels whatever task the meter manager is running.
            StatusModel.StopCommand = new RelayCommand(() => { DlmsManager.Instance.CancelTask(); });
            StatusModel.ResetCommand = new RelayCommand(() =>
            {
                // Log views are cleared on the UI thread, and the Wait makes that finish before
                // the logger itself is reset.
                DispatcherHelper.RunAsync(() => { Messenger.Default.Send(new LogClearEvent()); }).Wait();
            
                DLMSClient.Net.Logger.ResetLog();
            });

            // Configures the right-hand window button as visible and enabled with a translated
            // caption, then opens the connection page.
            Messenger.Default.Send(new MainWindowLib.RightButtonConfiguration { Title = (string)AppTranslator.AllTranslatedContent["Подключиться"][languageKey], IsEnabled = true, IsVisible = true});
            Navigate(defaultPage);
            
        }

        /// <summary>
        /// Builds the three submenu lists first, because the main menu items take them as their
        /// children. Entries whose main item has a sub-list pass null as their view name, so they
        /// only group other pages.
        /// </summary>
        public void ConfigureMenu()
        {
            updatePage = new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.UpdatePage.ToString()][languageKey], ViewNames.update, false);

            defaultPage = new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.ConnectionSettings.ToString()][languageKey], ViewNames.connection, true);
            notificationPage = new MainMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.Notifications.ToString()][languageKey], null, new System.Windows.Media.Imaging.BitmapImage(new Uri(ImageTempl + "envelope.png")), ViewNames.notifications, false);

            ObservableCollection<SubMenuItem> settingsSubItems = new ObservableCollection<SubMenuItem>()
            {
                defaultPage,
                updatePage,
                new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.SelectLanguage.ToString()][languageKey], ViewNames.language, false),
                new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.FeedBack.ToString()][languageKey], ViewNames.sendReport, false),
                new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.AboutItem.ToString()][languageKey], ViewNames.about, false)
            };

            // Telemetry is kept in a field because UpdateMenuVisibility toggles it by meter
            // support.
            _telemetry = new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.Telemetry.ToString()][languageKey], ViewNames.telemetry, false);
            ObservableCollection<SubMenuItem> readSubItems = new ObservableCollection<SubMenuItem>
            {
                new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.Energy.ToString()][languageKey], ViewNames.currentReadings, false),
                new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.NetworkSettings.ToString()][languageKey], ViewNames.network, false),
                _telemetry,
                new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.PlotsView.ToString()][languageKey], ViewNames.losses, false),
                new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.QualityPage.ToString()][languageKey], ViewNames.quality, false),
            };
            _gatewayConfiguration = new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.Gateway.ToString()][languageKey], ViewNames.gateway, false);
            _currentReadingsConfiguration = new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.CurrentReadingsPage.ToString()][languageKey], ViewNames.currentReadingsConfiguration, false);
            _thresholdsConfiguration = new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.ThresholdsPage.ToString()][languageKey], ViewNames.threshold, false);
            _dayZonesConfiguration = new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.DayZonesPage.ToString()][languageKey], ViewNames.dayZones, false);
            ObservableCollection<SubMenuItem> configSubItems = new ObservableCollection<SubMenuItem>(){
                new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.Time.ToString()][languageKey], ViewNames.time, false),
                new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.Interfaces.ToString()][languageKey], ViewNames.rs, false),
                new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.UserData.ToString()][languageKey], ViewNames.userData, false),
                new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.InpulseOutput.ToString()][languageKey], ViewNames.pulse, false),
                new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.Archive.ToString()][languageKey], ViewNames.archive, false),
                new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.Push.ToString()][languageKey], ViewNames.push, false),
                new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.PowerAvg.ToString()][languageKey], ViewNames.activePowerPeriodInterval, false),
                new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.Losses.ToString()][languageKey], ViewNames.lossesConfiguration, false),
                new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.DisplayMode.ToString()][languageKey], ViewNames.indicationMode, false),
                new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.Passwords.ToString()][languageKey], ViewNames.passwordsConfiguration, false),
                _currentReadingsConfiguration,
                _gatewayConfiguration,
                new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.UpdateDevice.ToString()][languageKey], ViewNames.updateDevice, false),
                new SubMenuItem((string)AppTranslator.AllTranslatedContent[TranslateKey.Journal.ToString()][languageKey], ViewNames.jouranlConfiguration, false),
                _thresholdsConfiguration,
                _dayZonesConfiguration
            };

            MainMenuItems = new ObservableCollection<MainMenuItem>() {
                new MainMenuItem((string) AppTranslator.AllTranslatedContent[TranslateKey.General.ToString()][languageKey], null, new System.Windows.Media.Imaging.BitmapImage(new Uri(ImageTempl + "general.png")), ViewNames.general, false, false),
                new MainMenuItem((string) AppTranslator.AllTranslatedContent[TranslateKey.CurrentReadings.ToString()][languageKey], readSubItems, new System.Windows.Media.Imaging.BitmapImage(new Uri(ImageTempl + "stats.png")), null, false,false),
                new MainMenuItem((string) AppTranslator.AllTranslatedContent[TranslateKey.Archives.ToString()][languageKey], null, new System.Windows.Media.Imaging.BitmapImage(new Uri(ImageTempl + "file.png")), ViewNames.archives, false, false),
                new MainMenuItem((string) AppTranslator.AllTranslatedContent[TranslateKey.Journals.ToString()][languageKey], null, new System.Windows.Media.Imaging.BitmapImage(new Uri(ImageTempl + "newspaper.png")), ViewNames.journals, false, false),
                new MainMenuItem((string) AppTranslator.AllTranslatedContent[TranslateKey.LoadControl.ToString()][languageKey], null, new System.Windows.Media.Imaging.BitmapImage(new Uri(ImageTempl + "plug.png")), ViewNames.load, false, false),
                new MainMenuItem((string) AppTranslator.AllTranslatedContent[TranslateKey.Configuration.ToString()][languageKey], configSubItems, new System.Windows.Media.Imaging.BitmapImage(new Uri(ImageTempl + "conf.png")), null, false, false),
                new MainMenuItem((string) AppTranslator.AllTranslatedContent[TranslateKey.Tariffs.ToString()][languageKey], null, new System.Windows.Media.Imaging.BitmapImage(new Uri(ImageTempl + "calendar.png")), ViewNames.tariff, false, false),
                new MainMenuItem((string) AppTranslator.AllTranslatedContent[TranslateKey.Settings.ToString()][languageKey], settingsSubItems, new System.Windows.Media.Imaging.BitmapImage(new Uri(ImageTempl + "settings.png")), null, true, true),
                notificationPage
            };
            // The Debug entry has a fixed caption and no icon, and it is added only when the
            // IsDebug setting is on.
            if (ConnectionSettings.Default.IsDebug)
            {
                MainMenuItems.Add(new MainMenuItem("Debug", null, null, ViewNames.debug));
            }
            // Each meter type change reruns UpdateMenuVisibility through the UI dispatcher,
            // because it changes menu items bound to the view.
            Messenger.Default.Register<MeterTypeChangedEvent>(this, (val) =>
            {
                DispatcherHelper.RunAsync(() => { UpdateMenuVisibility(); });
            });

        }

        /// <summary>
        /// With no current meter it returns early and leaves the previous IsActive values;
        /// otherwise each of the four entries follows the matching support flag of the current
        /// meter.
        /// </summary>
        void UpdateMenuVisibility()
        {
            if (DlmsManager.Instance.CurrentMeter == null)
            {
                return;
            }
            _gatewayConfiguration.IsActive = DlmsManager.Instance.CurrentMeter.IsGatewaySupported;
            _telemetry.IsActive = DlmsManager.Instance.CurrentMeter.IsTelemetrySupported;
            _thresholdsConfiguration.IsActive = DlmsManager.Instance.CurrentMeter.IsThersholdsSupported;
            _dayZonesConfiguration.IsActive = DlmsManager.Instance.CurrentMeter.IsDayZonesSupported;
        }
        /// <summary>
        /// Prefix joined with an image file name to form the pack URI of an application resource,
        /// as with the menu icons above.
        /// </summary>
        public static string ImageTempl = "pack://application:,,,/Resources/";
        string languageKey;

        private void OnMeterTypeChanged(MeterTypeChangedEvent val)
        {
            DispatcherHelper.RunAsync(() => { UpdateMenuVisibility(); });
        }
    }
}
