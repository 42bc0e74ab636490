/*
 * Builds the application's object graph. It points the common service locator at SimpleIoc,
 * registers a configured frame navigation service and every page view model, and exposes each view
 * model as a property that XAML can bind to. Registering only records a type; SimpleIoc creates
 * each view model on its first GetInstance call and returns that same instance afterwards, so a
 * page that is revisited finds the state it left. The constructor must run before any property is
 * read, because both the locator provider and all registrations happen there.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Meter_Config.Managers;
using Meter_Config.ViewModel.Configuration;
using MainWindowLib;

namespace Meter_Config.ViewModel
{
    /*
     All the possible pages that can be navigated are defined here
     All the pages need to be defined in order for the navigation service to know which page is which
    */
    public class ViewModelLocator
    {
        /// <summary>
        /// The order of steps matters. The locator provider comes first so that
        /// ServiceLocator.Current can resolve anything. Navigation is set up next, and the view
        /// models are registered last.
        /// </summary>
        public ViewModelLocator()
        {
            // Without this provider, every ServiceLocator.Current.GetInstance call in the
            // properties below would have no container to ask.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            // Registering a type does not build it. So any view model that takes
            // IFrameNavigationService in its constructor receives the service when it is first
            // resolved, as long as this step has already run.
            SetupNavigation();
            
            // Each Register call maps a type to itself and creates no instance yet. SimpleIoc
            // fills constructor parameters from the container on first request, so those
            // dependencies must themselves be registered by then.
            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<ConnectionViewModel>();
            SimpleIoc.Default.Register<CurrentReadingsViewModel>();
            SimpleIoc.Default.Register<StatusPanelViewModel>();
            SimpleIoc.Default.Register<GeneralDataViewModel>();
            SimpleIoc.Default.Register<AboutViewModel>();
            SimpleIoc.Default.Register<UpdateViewModel>();
            SimpleIoc.Default.Register<TariffScheduleViewModel>();
            SimpleIoc.Default.Register<NetworkSettingsViewModel>();
            SimpleIoc.Default.Register<ArchivesViewModel>();
            SimpleIoc.Default.Register<JournalsViewModel>();
            SimpleIoc.Default.Register<LoadControlViewModel>();
            SimpleIoc.Default.Register<InterfaceViewModel>();
            SimpleIoc.Default.Register<TimeControlViewModel>();
            SimpleIoc.Default.Register<ImpulseViewModel>();
            SimpleIoc.Default.Register<UserDataViewModel>();
            SimpleIoc.Default.Register<ArchieveConfigurationViewModel>();
            SimpleIoc.Default.Register<TelemetryViewModel>();
            SimpleIoc.Default.Register<PushSettings>();
            SimpleIoc.Default.Register<ActivePowerPeriodViewModel>();
            SimpleIoc.Default.Register<LossesViewModel>();
            SimpleIoc.Default.Register<LossesConfigurationViewModel>();
            SimpleIoc.Default.Register<IndicationModeViewModel>();
            SimpleIoc.Default.Register<DebugViewModel>();
            SimpleIoc.Default.Register<SendReportViewModel>();
            SimpleIoc.Default.Register<UpdateDeviceViewModel>();
            // The configuration view models from the Configuration namespace are registered
            // together with the main pages; they are reached through the static properties further
            // down.
            SimpleIoc.Default.Register<PasswordConfigurationViewModel>();
            SimpleIoc.Default.Register<CurrentReadingsConfigurationVM>();
            SimpleIoc.Default.Register<JouranlConfigurationViewModel>();
            SimpleIoc.Default.Register<GatewayConfigurationViewModel>();
            SimpleIoc.Default.Register<NotificationPageViewModel>();
            SimpleIoc.Default.Register<ThresholdsViewModel>();
            SimpleIoc.Default.Register<QaulityViewModel>();
            SimpleIoc.Default.Register<DayZonesViewModel>();
            SimpleIoc.Default.Register<SelectLanguagePageViewModel>();
        }

        #region register properties

        /// <summary>
        /// Every property below asks the container on each read and stores nothing. Because
        /// SimpleIoc keeps the default instance, repeated reads still return one shared object.
        /// </summary>
        public ArchivesViewModel Archives
        {
            get { return ServiceLocator.Current.GetInstance<ArchivesViewModel>(); }
        }

        public UpdateViewModel UpdateView
        {
            get { return ServiceLocator.Current.GetInstance<UpdateViewModel>(); }
        }

        public CurrentReadingsViewModel CurrentReadings
        {
            get { return ServiceLocator.Current.GetInstance<CurrentReadingsViewModel>(); }
        }

        public AboutViewModel AboutView
        {
            get { return ServiceLocator.Current.GetInstance<AboutViewModel>(); }
        }

        public ConnectionViewModel ConnectionView
        {
            get { return ServiceLocator.Current.GetInstance<ConnectionViewModel>(); }
        }

        public GeneralDataViewModel GeneralDataView
        {
            get { return ServiceLocator.Current.GetInstance<GeneralDataViewModel>(); }
        }

        public InterfaceViewModel InterfaceView
        {
            get { return ServiceLocator.Current.GetInstance<InterfaceViewModel>(); }
        }

        public MainViewModel Main
        {
            get { return ServiceLocator.Current.GetInstance<MainViewModel>(); }
        }

        public StatusPanelViewModel StatusPanel
        {
            get { return ServiceLocator.Current.GetInstance<StatusPanelViewModel>(); }
        }


        /// <summary>
        /// The properties from here on are static. They can be read without a locator instance, but
        /// they still depend on the constructor having already set the provider and made the
        /// registrations.
        /// </summary>
        public TariffScheduleViewModel TariffSchedule => ServiceLocator.Current.GetInstance<TariffScheduleViewModel>();

        public static NetworkSettingsViewModel NetworkSettings => ServiceLocator.Current.GetInstance<NetworkSettingsViewModel>();

        public static JournalsViewModel Journals => ServiceLocator.Current.GetInstance<JournalsViewModel>();
        public static LoadControlViewModel LoadControl => ServiceLocator.Current.GetInstance<LoadControlViewModel>();
        public static TimeControlViewModel TimeControlView => ServiceLocator.Current.GetInstance<TimeControlViewModel>();
        public static ImpulseViewModel ImpulseViewModel => ServiceLocator.Current.GetInstance<ImpulseViewModel>();
        public static TelemetryViewModel TelemetryView => ServiceLocator.Current.GetInstance<TelemetryViewModel>();
        public static UserDataViewModel UserData => ServiceLocator.Current.GetInstance<UserDataViewModel>();
        public static ArchieveConfigurationViewModel ArchieveConfiguration => ServiceLocator.Current.GetInstance<ArchieveConfigurationViewModel>();
        public static PushSettings PushSettingsViewModel => ServiceLocator.Current.GetInstance<PushSettings>();
        public static ActivePowerPeriodViewModel ActivePowerPeriodVM => ServiceLocator.Current.GetInstance<ActivePowerPeriodViewModel>();
        public static LossesViewModel LossesVM => ServiceLocator.Current.GetInstance<LossesViewModel>();
        public static LossesConfigurationViewModel LossesConfigurationVM => ServiceLocator.Current.GetInstance<LossesConfigurationViewModel>();
        public static IndicationModeViewModel IndicationModeVM => ServiceLocator.Current.GetInstance<IndicationModeViewModel>();
        public static SendReportViewModel SendReportVM => ServiceLocator.Current.GetInstance<SendReportViewModel>();
        public static DebugViewModel DebugVM => ServiceLocator.Current.GetInstance<DebugViewModel>();
        public static UpdateDeviceViewModel UpdateDeviceVM => ServiceLocator.Current.GetInstance<UpdateDeviceViewModel>();
        /// <summary>
        /// The configuration pages in this group resolve the view models registered in the
        /// constructor. CurrentReadingsConfigurationVM reuses its type name as the property name,
        /// which C# allows.
        /// </summary>
        public static PasswordConfigurationViewModel PasswordConfigurationVM => ServiceLocator.Current.GetInstance<PasswordConfigurationViewModel>();
        public static CurrentReadingsConfigurationVM CurrentReadingsConfigurationVM => ServiceLocator.Current.GetInstance<CurrentReadingsConfigurationVM>();
        public static JouranlConfigurationViewModel JouranlConfigurationVM => ServiceLocator.Current.GetInstance<JouranlConfigurationViewModel>();
        public static GatewayConfigurationViewModel GatewayConfigurationVM => ServiceLocator.Current.GetInstance<GatewayConfigurationViewModel>();
        public static NotificationPageViewModel NotificationPageVM => (ServiceLocator.Current.GetInstance<NotificationPageViewModel>());
        public static ThresholdsViewModel ThresholdsVM => ServiceLocator.Current.GetInstance<ThresholdsViewModel>();
        public static QaulityViewModel QualityVM => ServiceLocator.Current.GetInstance<QaulityViewModel>();
        public static DayZonesViewModel DayZonesVM =>  ServiceLocator.Current.GetInstance<DayZonesViewModel>();


        public static SelectLanguagePageViewModel SelectLanguagePageVM => ServiceLocator.Current.GetInstance<SelectLanguagePageViewModel>();
        #endregion

        public static void Cleanup()
        {
        }

        /// <summary>
        /// Maps string keys to XAML page URIs on one FrameNavigationService and then registers that
        /// service. Callers navigate by key, not by file name, and the two can differ: for example,
        /// the key GeneralPage opens GeneralDataView.xaml.
        /// </summary>
        private static void SetupNavigation()
        {
            var navigationService = new FrameNavigationService();
            // Every URI is created as UriKind.Relative and points into the View folder;
            // configuration pages sit one level deeper, in View/Configuration.
            navigationService.Configure("NotificationPage", new Uri("../View/NotificationPage.xaml", UriKind.Relative));
            navigationService.Configure("UpdatePage", new Uri("../View/UpdatePage.xaml", UriKind.Relative));
            navigationService.Configure("ConnectionPage", new Uri("../View/ConnectionPage.xaml", UriKind.Relative));
            navigationService.Configure("GeneralPage", new Uri("../View/GeneralDataView.xaml", UriKind.Relative));
            navigationService.Configure("AboutView", new Uri("../View/AboutPage.xaml", UriKind.Relative));
            // UpdateView and UpdatePage point at the same XAML file, so either key opens that
            // page.
            navigationService.Configure("UpdateView", new Uri("../View/UpdatePage.xaml", UriKind.Relative));
            navigationService.Configure("CurrentReadings", new Uri("../View/CurrentReadingsPage.xaml", UriKind.Relative));
            navigationService.Configure("TariffSchedule", new Uri("../View/TariffSchedulePage.xaml", UriKind.Relative));
            navigationService.Configure("NetworkSettings", new Uri("../View/NetworkSettings.xaml", UriKind.Relative));
            navigationService.Configure("Archives", new Uri("../View/ArchivesView.xaml", UriKind.Relative));
            navigationService.Configure("Journals", new Uri("../View/JournalsView.xaml", UriKind.Relative));
            navigationService.Configure("LoadControl", new Uri("../View/LoadControlView.xaml", UriKind.Relative));
            navigationService.Configure("InterfaceView", new Uri("../View/InterfaceView.xaml", UriKind.Relative));
            navigationService.Configure("TimeControl", new Uri("../View/TimeControl.xaml", UriKind.Relative));
            navigationService.Configure("ImpulseView", new Uri("../View/ImpulseView.xaml", UriKind.Relative));
            navigationService.Configure("UserData", new Uri("../View/UserData.xaml", UriKind.Relative));
            navigationService.Configure("ArchieveConfiguration", new Uri("../View/ArchieveConfigurationView.xaml", UriKind.Relative));
            navigationService.Configure("TelemetryView", new Uri("../View/TelemetryView.xaml", UriKind.Relative));
            navigationService.Configure("PushSettingsView", new Uri("../View/PushSettingsView.xaml", UriKind.Relative));
            navigationService.Configure("PushSettingsView", new Uri("../View/PushSettingsView.xaml", UriKind.Relative));
            navigationService.Configure("ActivePowerPeriodView", new Uri("../View/ActivePowerPeriodView.xaml", UriKind.Relative));
            navigationService.Configure("LossesView", new Uri("../View/LossesView.xaml", UriKind.Relative));
            navigationService.Configure("LossesConfigurationView", new Uri("../View/LossesConfiguration.xaml", UriKind.Relative));
            navigationService.Configure("IndicationModeView", new Uri("../View/IndicationModeView.xaml", UriKind.Relative));
            navigationService.Configure("DebugView", new Uri("../View/DebugView.xaml", UriKind.Relative));
            navigationService.Configure("SendReportView", new Uri("../View/SendReportView.xaml", UriKind.Relative));
            navigationService.Configure("UpdateDeviceView", new Uri("../View/UpdateDeviceView.xaml", UriKind.Relative));
            // Keys for the configuration pages point into View/Configuration, next to the view
            // models from the Configuration namespace registered in the constructor.
            navigationService.Configure("PasswordConfigurationView", new Uri("../View/Configuration/PasswordConfigurationView.xaml", UriKind.Relative));
            navigationService.Configure("CurrentReadingsConfigurationView", new Uri("../View/Configuration/CurrentReadingsConfigurationView.xaml", UriKind.Relative));
            navigationService.Configure("JouranlConfiguration", new Uri("../View/Configuration/JouranlConfiguration.xaml", UriKind.Relative));
            navigationService.Configure("GatewayConfiguration", new Uri("../View/Configuration/GatewayConfigurationView.xaml", UriKind.Relative));
            navigationService.Configure("ThresholdsPage", new Uri("../View/ThresholdsPage.xaml", UriKind.Relative));
            navigationService.Configure("QualityPage", new Uri("../View/QualityView.xaml", UriKind.Relative));
            navigationService.Configure("DayZonesPage", new Uri("../View/DayZonesView.xaml", UriKind.Relative));
            navigationService.Configure("IecSettingsView", new Uri("../View/Configuration/IecSettingsView.xaml", UriKind.Relative));
            navigationService.Configure("SelectLanguagePage", new Uri("../View/SelectLanguagePage.xaml", UriKind.Relative));
            // The factory closes over this single configured object, so every request for
            // IFrameNavigationService returns the same instance with the key map built above. A
            // key has to be configured on this object before any code can navigate to it.
            SimpleIoc.Default.Register<IFrameNavigationService>(() => navigationService);

        }
    }
}
