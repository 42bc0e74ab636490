/*
 * Runs the push settings page: it reads and writes either a standard push setup or a Spodes3 push
 * setup through DlmsManager.Instance, and shows only the panel that matches the current meter. The
 * constructor creates the commands, and each command hands one request to the manager. Read
 * results come back in callbacks and replace Model or Spodes3Model only when the response is OK.
 * Panel visibility is recomputed at construction and on each MeterTypeChangedEvent. Three expander
 * commands toggle collapsible sections, and RestoreState brings back a saved Model.
 */
namespace Meter_Config.ViewModel
{
    using DLMSClient.Net.BaseTypes;
    using DLMSClient.Net.MeterVariants;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using GalaSoft.MvvmLight.Threading;
    using Meter_Config.Managers;
    using Newtonsoft.Json;
    using System.Windows;

    /// <summary>
    /// With opt-out serialization Newtonsoft writes every public property not marked JsonIgnore, so
    /// the two models, the visibility values and the title strings go into saved state while the
    /// commands stay out.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class PushSettings : BaseVM, IRestorablePage
    {
        /// <summary>
        /// Both models start as empty instances rather than null, so bindings and the write
        /// commands have an object to use before any read from the meter.
        /// </summary>
        private PushSetupModel _model = new PushSetupModel();
        private PushSetupSpodes3Model _spodes3model = new PushSetupSpodes3Model();

        /// <summary>
        /// These defaults favour the Spodes3 panel. They stay in effect whenever no meter is
        /// selected, because UpdateComponentsVisibility returns early in that case.
        /// </summary>
        private Visibility spodes3Visibility = Visibility.Visible;
        private Visibility stemVisibility = Visibility.Collapsed;

        public Visibility Spodes3Visibility
        {
            get => spodes3Visibility;
            set => Set(ref spodes3Visibility, value);
        }

        public Visibility StemVisibility
        {
            get => stemVisibility;
            set => Set(ref stemVisibility, value);
        }

        [JsonIgnore]
        public RelayCommand PushSettingsParamsExpanderCommand { get; set; }

        public Visibility PushSettingsParamsVisibility
        {
            get => _pushSettingsParamsVisibility;
            set => Set(ref _pushSettingsParamsVisibility, value);
        }
        private Visibility _pushSettingsParamsVisibility = Visibility.Collapsed;

        private void PushSettingsParamsVisibilityChanged()
        {
            // Flips between two states only: Collapsed becomes Visible, and any other value,
            // Hidden included, becomes Collapsed. The field starts Collapsed, so the first command
            // opens the section.
            PushSettingsParamsVisibility = PushSettingsParamsVisibility == Visibility.Collapsed ?
                Visibility.Visible :
                Visibility.Collapsed;
        }

        [JsonIgnore]
        public RelayCommand EventsFilterExpanderCommand { get; set; }

        public Visibility EventsFilterVisibility
        {
            get => _eventsFilterVisibility;
            set => Set(ref _eventsFilterVisibility, value);
        }
        private Visibility _eventsFilterVisibility = Visibility.Collapsed;

        private void EventsFilterVisibilityChanged()
        {
            // Same two-state toggle as the push parameters section, also starting Collapsed.
            EventsFilterVisibility = EventsFilterVisibility == Visibility.Collapsed ?
                Visibility.Visible :
                Visibility.Collapsed;
        }

        [JsonIgnore]
        public RelayCommand CurrentStateAndResetExpanderCommand { get; set; }
        public Visibility CurrentStateAndResetVisibility
        {
            get => _currentStateAndResetVisibility;
            set => Set(ref _currentStateAndResetVisibility, value);
        }
        private Visibility _currentStateAndResetVisibility = Visibility.Collapsed;

        private void CurrentStateAndResetVisibilityChanged()
        {
            // Same two-state toggle, starting Collapsed.
            CurrentStateAndResetVisibility = CurrentStateAndResetVisibility == Visibility.Collapsed ?
                Visibility.Visible :
                Visibility.Collapsed;
        }

        public PushSettings()
        {
            Update = new RelayCommand(UpdateQueue);
            Spodes3UpdateCommand = new RelayCommand(UpdateSpodes3Queue);
            ForcePushCommand = new RelayCommand(ForcePushQueue);
            WriteCommand = new RelayCommand(WriteQueue);
            WriteSpodes3Command = new RelayCommand(WriteSpodes3Queue);
            PushSettingsParamsExpanderCommand = new RelayCommand(PushSettingsParamsVisibilityChanged);
            EventsFilterExpanderCommand = new RelayCommand(EventsFilterVisibilityChanged);
            CurrentStateAndResetExpanderCommand = new RelayCommand(CurrentStateAndResetVisibilityChanged);
            ResetCurrentStateCommand = new RelayCommand(ResetCurrentState);
            // The handler queues the update on the UI dispatcher via DispatcherHelper instead of
            // running it inline in the sender's context, so the visibility setters run on the
            // thread that owns the bound controls.
            Messenger.Default.Register<MeterTypeChangedEvent>(this, (val) =>
            {
                DispatcherHelper.RunAsync(UpdateComponentsVisibility);
            });

            // Runs once directly so the panels match a meter that is already selected when the
            // page is created; later changes arrive through the message registered above.
            UpdateComponentsVisibility();
        }

        private void UpdateComponentsVisibility()
        {
            // With no current meter, both visibilities keep whatever values they already hold.
            if (DlmsManager.Instance.CurrentMeter == null)
                return;

            // Exactly one of the two panels ends up visible: Spodes3 when the meter reports
            // support for that push setup, otherwise the Stem panel.
            if (DlmsManager.Instance.CurrentMeter.IsSpodes3PushSupported)
            {
                StemVisibility = Visibility.Collapsed;
                Spodes3Visibility = Visibility.Visible;
            }
            else
            {
                StemVisibility = Visibility.Visible;
                Spodes3Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Sends whatever Model currently holds; the empty completion callback means the page does
        /// not react to the result.
        /// </summary>
        private void WriteQueue() => DlmsManager.Instance.SetPushSetup(Model, () => { });

        private void WriteSpodes3Queue() => DlmsManager.Instance.SetPushSetupSpodes3(Spodes3Model, () => { });

        private void UpdateQueue()
        {
            // A failed response leaves the previous Model untouched. On success the whole object
            // is replaced, so bindings pick up the new instance.
            DlmsManager.Instance.ReadPushSetup((model) =>
            {
                if (model.IsOk)
                    Model = model.Value;
            });
        }

        private void UpdateSpodes3Queue()
        {
            // Same pattern as UpdateQueue, applied to Spodes3Model.
            DlmsManager.Instance.ReadSpodes3PushSetup((model) =>
            {
                if (model.IsOk)
                    Spodes3Model = model.Value;
            });
        }

        private void ForcePushQueue()
        {
            // The response passed to this callback is discarded, so the page shows no outcome of
            // the forced push.
            DlmsManager.Instance.ForcePush((r) =>
            {

            });
        }

        private void ResetCurrentState()
        {
            // As with ForcePushQueue, the reset result is not inspected.
            DlmsManager.Instance.PushCurrentStateReset((r) =>
            {

            });
        }

        public PushSetupModel Model
        {
            get => _model;
            set => Set(ref _model, value);
        }

        public PushSetupSpodes3Model Spodes3Model
        {
            get => _spodes3model;
            set => Set(ref _spodes3model, value);
        }

        [JsonIgnore]
        public RelayCommand Update { get; set; }
        [JsonIgnore]
        public RelayCommand WriteCommand { get; set; }
        [JsonIgnore]
        public RelayCommand ForcePushCommand { get; set; }
        [JsonIgnore]
        public RelayCommand WriteSpodes3Command { get; set; }
        [JsonIgnore]
        public RelayCommand Spodes3UpdateCommand { get; set; }
        [JsonIgnore]
        public RelayCommand Spodes3WriteCommand { get; set; }
        [JsonIgnore]
        public RelayCommand ResetCurrentStateCommand { get; set; }
        #region localization
        /// <summary>
        /// Each title is looked up through AppTranslator on every read, using the Russian source
        /// text as the key.
        /// </summary>
        public string InitiativeMessagesTitle { get => AppTranslator.GetTranslatedString("Инициативный выход:");}
        public string InitiativeExitOptionsTitle { get => AppTranslator.GetTranslatedString("Параметры инициативного выхода");}
        public string SendMessageNowTitle { get => AppTranslator.GetTranslatedString("Отправить сообщение сейчас");}
        public string ServiceTypeTitle { get => AppTranslator.GetTranslatedString("Тип сервиса:");}
        public string MessageTypeTitle { get => AppTranslator.GetTranslatedString("Тип сообщения:");}
        public string RepeatDelayMinTitle { get => AppTranslator.GetTranslatedString("Задержка повтора минимум (Min), с:");}
        public string RepeatDelayMaxTitle { get => AppTranslator.GetTranslatedString("Задержка повтора максимум (Max), с:");}
        public string ExponentRepeatDelayTitle { get => AppTranslator.GetTranslatedString("Задержка повтора экспонента (Exp): ");}
        public string PseudorandomDelayIntervalTitle { get => AppTranslator.GetTranslatedString("Интервал псевдослучайной задержки:");}
        public string NumberOfRepetitionsTitle { get => AppTranslator.GetTranslatedString("Количество повторов:");}
        public string PortSettingTitle { get => AppTranslator.GetTranslatedString("Настройка порта:");}
        public string SAPCustomerNumberTitle { get => AppTranslator.GetTranslatedString("Номер клиента SAP:");}
        public string WorkingMethodTitle { get => AppTranslator.GetTranslatedString("Метод работы:");}
        public string TimeBetweenRepetitionsTitle { get => AppTranslator.GetTranslatedString("Время между повторениями, с:");}
        public string DestinationAddressTitle { get => AppTranslator.GetTranslatedString("Адрес назначения:");}

        public string VoluntaryExitEventFilterTitle { get => AppTranslator.GetTranslatedString("Фильтр событий инициативного выхода");}
        public string CurrentStateAndResetTitle { get => AppTranslator.GetTranslatedString("Текущее состояние и сброс");}
        public string ResetTitle { get => AppTranslator.GetTranslatedString("Сброс");}
        public string ReadFromMeterTitle { get => AppTranslator.GetTranslatedString("Считать из прибора");}
        public string WriteToMeterTitle { get => AppTranslator.GetTranslatedString("Записать в прибор");}
        public string AddressTitle { get => AppTranslator.GetTranslatedString("Адрес");}
        public string StateTitle { get => AppTranslator.GetTranslatedString("Состояние:");}
        #endregion localization

        /// <summary>
        /// Accepts only a PushSettings instance, such as one rebuilt from the JSON form above, and
        /// ignores anything else. Only Model is copied, so Spodes3Model and the visibility values
        /// keep what this instance already has.
        /// </summary>
        public void RestoreState(object value)
        {
            if (value is PushSettings model)
            {
                Model = model.Model;
            }
        }
    }
}
