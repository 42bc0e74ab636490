namespace MainWindowLib
{
    public static class ViewNames
    {
        public const string connection = "ConnectionPage";
        public const string update = "UpdatePage";
        public const string language = "SelectLanguagePage";
        public const string sendReport = "SendReportView";
        public const string about = "AboutView";
        public const string notifications = "NotificationPage";
        public const string general = "GeneralPage";
        public const string currentReadings = "CurrentReadings";
        public const string network = "NetworkSettings";
        public const string telemetry = "TelemetryView";
        public const string losses = "LossesView";
        public const string quality = "QualityPage";
        public const string archives = "Archives";
        public const string journals = "Journals";
        public const string load = "LoadControl";
        public const string tariff = "TariffSchedule";
        public const string debug = "DebugView";
        public const string time = "TimeControl";
        public const string rs = "InterfaceView";
        public const string userData = "UserData";
        public const string pulse = "ImpulseView";
        public const string archive = "ArchieveConfiguration";
        public const string push = "PushSettingsView";
        public const string activePowerPeriodInterval = "ActivePowerPeriodView";
        public const string lossesConfiguration = "LossesConfigurationView";
        public const string indicationMode = "IndicationModeView";
        public const string passwordsConfiguration = "PasswordConfigurationView";
        public const string currentReadingsConfiguration = "CurrentReadingsConfigurationView";
        public const string gateway = "GatewayConfiguration";
        public const string updateDevice = "UpdateDeviceView";
        public const string jouranlConfiguration = "JouranlConfiguration";
        public const string threshold = "ThresholdsPage";
        public const string dayZones = "DayZonesPage";
    }

    public enum TranslateKey
    {
        AboutItem,
        Archive,
        Archives,
        Configuration,
        ConnectionSettings,
        CurrentReadings,
        CurrentReadingsPage,
        DayZonesPage,
        DisplayMode,
        Energy,
        FeedBack,
        Gateway,
        General,
        InpulseOutput,
        Interfaces,
        Journal,
        Journals,
        LoadControl,
        Losses,
        NetworkSettings,
        Notifications,
        Passwords,
        PlotsView,
        PowerAvg,
        Push,
        QualityPage,
        SelectLanguage,
        Settings,
        Tariffs,
        Telemetry,
        ThresholdsPage,
        Time,
        UpdateDevice,
        UpdatePage,
        UserData
    }
}
