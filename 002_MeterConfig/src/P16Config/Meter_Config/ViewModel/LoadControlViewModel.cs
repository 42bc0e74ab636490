/*
 * Drives the meter's load-control screen: it reads and writes the load limiters and the disconnect
 * control mode through the shared DlmsManager instance, switches the electronic seals, and draws a
 * diagram of three load states joined by eight transition arrows. Meter work runs on the manager's
 * queue or through its callbacks, and changes to bound collections are sent back to the UI thread
 * with DispatcherHelper. Each row of the mode table carries one row of the static Map, whose eight
 * flags line up by index with the eight arrows built in UpdateChart. Selecting a row copies that
 * row into _selectedVisibility, and UpdateVisibility hides the arrows whose flag is false.
 * Resizing the chart rebuilds the states and arrows, and the mode table is rebuilt on every
 * MeterTypeChangedEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DLMSClient.Net;
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Gurux.DLMS.Objects.Enums;
using Meter_Config.Managers;
using Meter_Config.Models;
using DlmsManager = Meter_Config.Managers.DlmsManager;

namespace Meter_Config.ViewModel
{
    public class LoadControlViewModel : BaseVM
    {
        /// <summary>
        /// Mode numbers offered when the current meter does not report
        /// IsFullDisconnectControlModeRange; each one is also a row index into Map.
        /// </summary>
        private readonly List<int> _activeOldModes = new List<int>() { 0, 3, 4, 6 };

        /// <summary>
        /// Mode numbers offered when the meter reports the full range; the largest, 6, must stay
        /// below Map's row count of seven.
        /// </summary>
        private readonly List<int> _activeAllModes = new List<int>() { 0, 1, 2, 3, 4, 5, 6 };

        /// <summary>
        /// One row per mode number 0 to 6, and one column per arrow in the order UpdateChart
        /// creates them; a true flag shows that arrow while the mode is selected, and row 0 hides
        /// all eight. A new mode needs a new row, and a new arrow needs a new column in every row,
        /// or UpdateVisibility reads past the end of the row.
        /// </summary>
        private static readonly List<List<bool>> Map = new List<List<bool>>()
        {
            new List<bool>() { false, false, false, false, false, false, false, false },
            new List<bool>() { true,  true,  true,  true,  false, true,  true,  false },
            new List<bool>() { true,  true,  true,  true,  true,  false, true,  false },
            new List<bool>() { true,  true,  false, true,  false, true,  true,  false },
            new List<bool>() { true,  true,  false, true,  true,  false, true,  false },
            new List<bool>() { true,  true,  true,  true,  false, true,  true,  true },
            new List<bool>() { true,  true,  false, true,  false, true,  true,  true }
        };

        private ObservableCollection<DisconnectTableModel> _items = new ObservableCollection<DisconnectTableModel>();
        /// <summary>
        /// Size of each state box on the chart; UpdateChart places the boxes and the arrow ends as
        /// fractions of these two values.
        /// </summary>
        private readonly double unitHeight = 40;
        private readonly double unitWidth = 85;

        private double _chartHeight;
        private double _chartWidth;
        private ObservableCollection<DlmsManager.Limiter> _limitersCollection = new ObservableCollection<DlmsManager.Limiter>();
        private double _leftOffset;

        private ObservableCollection<ChartState> _states = new ObservableCollection<ChartState>();
        /// <summary>
        /// Map row of the last selected mode, or null until a mode is selected; it is kept across
        /// chart rebuilds so that the selection can be applied again.
        /// </summary>
        private List<bool> _selectedVisibility;

        public ObservableCollection<DlmsManager.Limiter> LimitersCollection
        {
            get => _limitersCollection;
            set => Set(() => LimitersCollection, ref _limitersCollection, value);
        }

        public RelayCommand UpdateLimiters { get; set; }

        public RelayCommand WriteLimiters { get; set; }

        public RelayCommand ReadPlombCurrentState { get; set; }

        public RelayCommand ActivatePlombCurrentState { get; set; }

        public RelayCommand DesactivatePlombCurrentState { get; set; }

        /// <summary>
        /// Each set rebuilds States and VectorModels with the new size, even while the other
        /// dimension is still zero.
        /// </summary>
        public double ChartWidth
        {
            get => _chartWidth;
            set
            {
                Set(() => ChartWidth, ref _chartWidth, value);

                UpdateChart();
            }
        }

        public double ChartHeight
        {
            get => _chartHeight;
            set
            {
                Set(() => ChartHeight, ref _chartHeight, value);
                UpdateChart();
            }
        }

        public ObservableCollection<ChartState> States
        {
            get => _states;
            set => Set(() => States, ref _states, value);
        }

        private ObservableCollection<DisconnectVector> _vectorModels = new ObservableCollection<DisconnectVector>();

        public ObservableCollection<DisconnectVector> VectorModels
        {
            get => _vectorModels;
            set => Set(() => VectorModels, ref _vectorModels, value);
        }

        public RelayCommand DisconnectLoad { get; set; }
        public RelayCommand ConnectLoad { get; set; }

        /// <summary>
        /// Builds the commands, subscribes to meter-type changes so that the mode table follows the
        /// current meter, and fills the table once; with no current meter, the table stays empty
        /// until the event arrives.
        /// </summary>
        public LoadControlViewModel()
        {
            WriteLimiters = new RelayCommand(WriteLimitersQueue);
            UpdateLimiters = new RelayCommand(UpdateLimitersQueue);
            ReadPlombCurrentState = new RelayCommand(ReadPlombState);
            ActivatePlombCurrentState = new RelayCommand(ActivatePlombState);
            DesactivatePlombCurrentState = new RelayCommand(DesactivatePlombState);

            // Both load commands pass UpdateDisconnectModelCallback, so the mode and state the
            // manager returns are shown in the table and on the chart.
            ConnectLoad = new RelayCommand(() =>
            {
                DlmsManager.Instance.ReconnectLoad(UpdateDisconnectModelCallback);
            });
            DisconnectLoad = new RelayCommand(() =>
            {
                DlmsManager.Instance.DisconnectLoad(UpdateDisconnectModelCallback);
            });
            Messenger.Default.Register<MeterTypeChangedEvent>(this, val => UpdateDisconnectTableModels());
            UpdateDisconnectTableModels();
        }

        private void UpdateDisconnectTableModels()
        {
            // Without a current meter there is no mode range to choose from, so the existing table
            // is left as it is.
            if (DlmsManager.Instance.CurrentMeter == null)
                return;
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var currentMap = DlmsManager.Instance.CurrentMeter.IsFullDisconnectControlModeRange ? _activeAllModes : _activeOldModes;

                // Rebuilding from scratch drops the old row selection;
                // UpdateDisconnectModelCallback marks the meter's mode again.
                Items.Clear();
                foreach (var i in currentMap)
                {
                    // The row gets the Map flags of its own mode number, and its title is the
                    // translated mode label followed by that number; in the old range, for
                    // example, mode 3 is the second row.
                    var t = new DisconnectTableModel(Map[i]);
                    t.Title = string.Format("{0} {1}", AppTranslator.AllTranslatedContent["Режим"][AppTranslator.LanguageKey], i);
                    t.Mode = (ControlMode)i;
                    t.ModeNum = i;
                    Items.Add(t);

                    // Selecting this row recomputes which arrows are shown.
                    t.SelectedChanged = new RelayCommand(UpdateChartImage);
                }
            });
        }

        /// <summary>
        /// Writes the limiter list, the mode of the first selected row and the current
        /// AutomaticSwitchOn model in one call; with no row selected, the mode written is 0.
        /// </summary>
        private void WriteLimitersQueue()
        {
            ControlMode o = 0;
            for (int i= 0; i < Items.Count; i++)
                if (Items[i].IsSelected)
                {
                    o = Items[i].Mode;
                    break;
                }
            DlmsManager.Instance.WriteLimitersAndControlMode(LimitersCollection.ToList(), o, _automaticSwitchOn);
        }

        /// <summary>
        /// Queues a read of the seal state on the manager's queue and shows the result on the UI
        /// thread.
        /// </summary>
        private void ReadPlombState()
        {
            bool closeConnection = true;
            DlmsManager.Instance.AddActionToQueue(new Task(() =>
           {
               var state = DlmsManager.Instance.GetPlombCurrentState();
               DispatcherHelper.CheckBeginInvokeOnUI(() =>
               {
                   // A state of 100 is shown as a dash instead of being split into the two seal
                   // states.
                   if (state == 100)
                   {
                       PlombCurrentState = "-";
                   }
                   else
                   {
                       // The low two bits hold the housing seal state and the bits above them hold
                       // the terminal-block seal state. For example, 6 (binary 110) gives housing
                       // 6 & 3 = 2 and terminal block 6 >> 2 = 1, and each is looked up in the
                       // shared description table.
                       ElectronicSealsState lidState = (ElectronicSealsState)(state & 3);
                       ElectronicSealsState tbState = (ElectronicSealsState)(state >> 2);
                       PlombCurrentState = "Пломба корпуса: " + CurrentMeterState.electronicSealsStateDescription[lidState]
                                         + ", Пломба клеммников: " + CurrentMeterState.electronicSealsStateDescription[tbState];
                   }
               });
           }));
        }

        /// <summary>
        /// Queues a seal activation; the text changes to the active label only when the meter call
        /// reports success, and a failure leaves the previous text.
        /// </summary>
        private void ActivatePlombState()
        {
            DlmsManager.Instance.AddActionToQueue(new Task(() =>
            {
                bool isSuccess = DlmsManager.Instance.ChangePlombCurrentState(true);
                if (isSuccess)
                    DispatcherHelper.CheckBeginInvokeOnUI(() => PlombCurrentState = "Активна");
            }));
        }

        /// <summary>
        /// Works like ActivatePlombState but passes false, and shows the inactive label on success.
        /// </summary>
        private void DesactivatePlombState()
        {
            DlmsManager.Instance.AddActionToQueue(new Task(() =>
            {
                bool isSuccess = DlmsManager.Instance.ChangePlombCurrentState(false);
                if (isSuccess)
                    DispatcherHelper.CheckBeginInvokeOnUI(() => PlombCurrentState = "Неактивна");
            }));
        }

        /// <summary>
        /// Asks the manager for the limiters, the disconnect control and the automatic switch-on
        /// settings. The callback rebuilds the limiter list, stores AutomaticSwitchOn and refreshes
        /// the mode table and the chart highlight.
        /// </summary>
        private void UpdateLimitersQueue()
        {
            DlmsManager.Instance.UpdateLimitersAndDisconnectControl((lims, disconnect, automaticCount) =>
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    // A fresh collection replaces the bound one and is then filled, so the view
                    // sees one property change followed by the adds.
                    LimitersCollection = new ObservableCollection<DlmsManager.Limiter>();
                    foreach (var l in lims)
                    {
                        // Limiters are recognised by their exact title text. For each group, a
                        // limiter whose DoubleValue divided by Scaler equals the listed number is
                        // marked inactive; for example, a voltage limiter with DoubleValue 65535
                        // and Scaler 1. Titles not listed keep the IsActive they arrived with, and
                        // every limiter is added either way.
                        if (l.Title.Equals("Ограничитель макс. мощности, кВт"))
                        {
                            if (l.DoubleValue / l.Scaler == -0.001)
                                l.IsActive = false;
                        }
                        else if (l.Title.Equals("Ограничитель макс. напряжения, В") || l.Title.Equals("Ограничитель по разбалансу токов") ||
                                 l.Title.Equals("Ограничитель по температуре"))
                        {
                            if (l.DoubleValue / l.Scaler == 65535)
                                l.IsActive = false;
                        }
                        else if (l.Title.Equals("Ограничитель макс. тока, А"))
                        {
                            if (l.DoubleValue / l.Scaler == 4294967295)
                                l.IsActive = false;
                        }
                        else if (l.Title.Equals("Ограничитель магнитного воздействия, мТл"))
                        {
                            if (l.DoubleValue / l.Scaler == 255)
                                l.IsActive = false;
                        }
                        LimitersCollection.Add(l);
                    }
                });

                // Assigned outside the UI dispatch above, so when the callback runs off the UI
                // thread this can be set before the limiter list is rebuilt.
                AutomaticSwitchOn = automaticCount;

                // The disconnect part goes through the same handler as the connect and disconnect
                // commands.
                UpdateDisconnectModelCallback(disconnect);
            });
        }

        /// <summary>
        /// Translated labels are looked up on every read with the current LanguageKey, so they
        /// follow a language change once the binding reads them again.
        /// </summary>
        public string LoadControlTitle => (string)AppTranslator.AllTranslatedContent["Управление нагрузкой"][AppTranslator.LanguageKey] + ":";

        public string DisconnectLoadTitle => (string)AppTranslator.AllTranslatedContent["Отключить нагрузку"][AppTranslator.LanguageKey];

        public string ConnectLoadTitle => (string)AppTranslator.AllTranslatedContent["Подключить нагрузку"][AppTranslator.LanguageKey];

        public string DisconnectingLoadTitle => (string)AppTranslator.AllTranslatedContent["Отключение нагрузки"][AppTranslator.LanguageKey];

        public string ConnectingLoadTitle => (string)AppTranslator.AllTranslatedContent["Подключение нагрузки"][AppTranslator.LanguageKey];

        public string RemoteTitle => (string)AppTranslator.AllTranslatedContent["Удаленно"][AppTranslator.LanguageKey];

        public string ManuallyTitle => (string)AppTranslator.AllTranslatedContent["Вручную"][AppTranslator.LanguageKey];

        public string LocalTitle => (string)AppTranslator.AllTranslatedContent["Локальное"][AppTranslator.LanguageKey];

        public string NumberOfRetryLocalConnectTitle => (string)AppTranslator.AllTranslatedContent["Количество повторных попыток автоматического локального включения нагрузки после возврата показателя в норму"][AppTranslator.LanguageKey];

        public string LimitsControlTitle => (string)AppTranslator.AllTranslatedContent["Управление ограничениями"][AppTranslator.LanguageKey];

        /// <summary>
        /// These labels use GetTranslatedString instead of indexing AllTranslatedContent directly.
        /// </summary>
        public string LimiterTitle => AppTranslator.GetTranslatedString("Ограничитель");

        public string ThresholdTitle => AppTranslator.GetTranslatedString("Порог");

        public string ExceedingTimeTitle => AppTranslator.GetTranslatedString("Время превышения, с");

        public string ReturnTimeTitle => AppTranslator.GetTranslatedString("Время возврата, с");

        public string ElectronicSealsTitle => AppTranslator.GetTranslatedString("Электронные пломбы:");

        public string ActivateTitle => AppTranslator.GetTranslatedString("Активировать");

        public string DeactivateTitle => AppTranslator.GetTranslatedString("Деактивировать");

        public ObservableCollection<DisconnectTableModel> Items
        {
            get => _items;
            set => Set(() => Items, ref _items, value);

        }

        /// <summary>
        /// Shows a dash until the seals are read or switched.
        /// </summary>
        private string _plombCurrentState = "-";
        public string PlombCurrentState
        {
            get { return _plombCurrentState; }
            set => Set(() => PlombCurrentState, ref _plombCurrentState, value);
        }

        public string ReadFromMeterTitle => (string)AppTranslator.AllTranslatedContent["Считать из прибора"][AppTranslator.LanguageKey];
        public string WriteToMeterTitle => (string)AppTranslator.AllTranslatedContent["Записать в прибор"][AppTranslator.LanguageKey];
        public string ReadyToConnectTitle => (string)AppTranslator.AllTranslatedContent["Готов к подключению"][AppTranslator.LanguageKey];

        public string NameTitle => (string)AppTranslator.AllTranslatedContent["Название"][AppTranslator.LanguageKey];

        /// <summary>
        /// Places three state boxes: connected at the top left, disconnected at the bottom centre,
        /// and ready for reconnection at the top right. With ChartWidth 425 and ChartHeight 200,
        /// leftOffset is (425 - 85) / 2 = 170, so the disconnected box sits at (170, 160) and the
        /// ready box at (340, 0).
        /// </summary>
        private void UpdateChart()
        {
            var leftOffset = (ChartWidth - unitWidth) / 2.0;

            States = new ObservableCollection<ChartState>()
            {
                new ChartState()
                {
                    State = ControlState.Connected,
                    Title = (string)AppTranslator.AllTranslatedContent["Нагрузка подключена"][AppTranslator.LanguageKey],
                    X = 0,
                    Y = 0
                },
                new ChartState
                {
                    State = ControlState.Disconnected,
                    Title = (string)AppTranslator.AllTranslatedContent["Нагрузка отключена"][AppTranslator.LanguageKey],
                    X = leftOffset,
                    Y = ChartHeight - unitHeight
                },
                new ChartState
                {
                    State = ControlState.ReadyForReconnection,
                    Title = (string)AppTranslator.AllTranslatedContent["Готов к подключению"][AppTranslator.LanguageKey],
                    X = ChartWidth - unitWidth,
                    Y = 0,
                }
            };

            // Arrows by index: 0 goes from connected to disconnected, 1 from ready to
            // disconnected, 2 and 3 from connected to ready at 10% and 90% of box height, 4 from
            // disconnected to connected, 5 from disconnected to ready, and 6 and 7 from ready to
            // connected at 35% and 65%. These indices are the Map columns, so reordering the
            // arrows changes which ones each mode shows.
            VectorModels = new ObservableCollection<DisconnectVector>()
            {
                new DisconnectVector()
                {
                    Vector = new VectorModel(new Point(unitWidth * 0.5, unitHeight), new Point(leftOffset, ChartHeight - unitHeight * 0.7), "#5FEB3B", "")
                },
                new DisconnectVector
                {
                    Vector = new VectorModel(new Point(ChartWidth - unitWidth * 0.5, unitHeight), new Point(ChartWidth - leftOffset, ChartHeight - unitHeight * 0.7), "#5FEB3B", "")
                },
                new DisconnectVector()
                {
                    Vector = new VectorModel(new Point(unitWidth, unitHeight * 0.1), new Point(ChartWidth - unitWidth, unitHeight * 0.1), "#00FFB540", "")
                },
                new DisconnectVector()
                {
                    Vector = new VectorModel(new Point(unitWidth, unitHeight * 0.9), new Point(ChartWidth - unitWidth, unitHeight * 0.9), "#FA3E54", "")
                },
                new DisconnectVector
                {
                    Vector = new VectorModel(new Point(leftOffset, ChartHeight - unitHeight * 0.2), new Point(0.3 * unitWidth, unitHeight), "#5FEB3B", "")
                },
                new DisconnectVector
                {
                    Vector = new VectorModel(new Point(ChartWidth - leftOffset, ChartHeight - unitHeight * 0.2), new Point(ChartWidth - unitWidth * 0.3, unitHeight), "#4284D3", "")
                },
                new DisconnectVector
                {
                    Vector = new VectorModel(new Point(ChartWidth - unitWidth, unitHeight * 0.35), new Point(unitWidth, unitHeight * 0.35), "#FFB540", "")
                },
                new DisconnectVector
                {
                    Vector = new VectorModel(new Point(ChartWidth - unitWidth, unitHeight * 0.65), new Point(unitWidth, unitHeight * 0.65), "#FA3E54", "")
                }
            };

            // The rebuilt arrows have their default visibility, so the selected mode's flags are
            // applied again.
            UpdateVisibility();
           
        }

        /// <summary>
        /// Hidden keeps each arrow's layout space. Before any mode is selected, every arrow keeps
        /// its default visibility. The Map row must hold at least as many flags as there are
        /// arrows.
        /// </summary>
        public void UpdateVisibility()
        {
            if (_selectedVisibility != null)
            {
                for (int i = 0; i < VectorModels.Count; i++)
                    VectorModels[i].VectorVisibility = _selectedVisibility[i] ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// Marks the row whose Mode equals the reported mode as selected and clears the rest, and
        /// highlights the chart state that matches the reported state; a null model changes
        /// nothing. The work is sent to the UI thread because it updates bound items.
        /// </summary>
        private void UpdateDisconnectModelCallback(LoadControlModel s)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                if (null != s)
                {
                    foreach (var item in Items)
                    {
                        item.IsSelected = s.Mode == item.Mode;
                    }

                    foreach (var item in States)
                    {
                        item.IsHighlight = item.State == s.State;
                    }
                }
            });
        }

        /// <summary>
        /// Starts visible with default values until UpdateLimitersQueue replaces it with the model
        /// read from the meter; WriteLimitersQueue sends whichever model is current.
        /// </summary>
        private AutomaticSwitchOnModel _automaticSwitchOn = new AutomaticSwitchOnModel() { Visibility = Visibility.Visible };
        public AutomaticSwitchOnModel AutomaticSwitchOn
        {
            get => _automaticSwitchOn;
            set => Set(() => AutomaticSwitchOn, ref _automaticSwitchOn, value);
        }

        /// <summary>
        /// Scans every row without stopping, so if several rows are selected the last one decides,
        /// and if none is selected the previous flags stay in effect. For example, mode 5 uses
        /// Map[5], which shows every arrow except arrow 4.
        /// </summary>
        private void UpdateChartImage()
        {
            for(int i = 0; i < Items.Count;i++)
                if (Items[i].IsSelected)
                    _selectedVisibility = Map[Items[i].ModeNum];
            UpdateVisibility();
        }
    }
}
