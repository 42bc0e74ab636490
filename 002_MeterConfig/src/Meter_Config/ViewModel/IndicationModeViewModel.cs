/*
 * Runs a meter-configuration page for display (indication) modes, tamper indication and LCD
 * settings, talking to the device through the DlmsManager singleton. Commands built in the
 * constructor do one of three things. They read from the meter, with a callback that replaces or
 * updates a model. They write a model's data form to the meter. Or they save or load that data
 * form as JSON through file dialogs. Which sections appear depends on the current meter's
 * capabilities, recomputed at construction and on every MeterTypeChangedEvent. RestoreState brings
 * back only the indication model from a saved instance.
 */
using System;
using System.IO;
using System.Windows;
using DLMSClient.Net;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Meter_Config.Managers;
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using MainWindowLib;
using GalaSoft.MvvmLight.Threading;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace Meter_Config.ViewModel
{
    /// <summary>
    /// Opt-out mode serializes every public property not marked JsonIgnore, so the models,
    /// visibility flags and translated titles are written while the commands are skipped.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class IndicationModeViewModel : BaseVM, IRestorablePage
    {
        /// <summary>
        /// These instances are defaults shown until a read or file load replaces or updates them.
        /// </summary>
        private Spodes3IndicationModel _spodesModel = new Spodes3IndicationModel();
        private IndicationModel _model = new IndicationModel();
        private TamperViewModel _tamperModel = new TamperViewModel(TamperMode.Magnet);
        private LcdSettingsViewModel _lcdModel = new LcdSettingsViewModel(LcdSettings.AutomaticOffSfterN);
        /// <summary>
        /// With no initializer, these two start as Visible, because that is the zero value of the
        /// Visibility enum.
        /// </summary>
        private Visibility _tamperExpanderVisibility;
        private Visibility _lcdExpanderVisibility;
        /// <summary>
        /// The three detail sections start collapsed and open only through their expander commands.
        /// </summary>
        private Visibility _tamperViewVisibility = Visibility.Collapsed;
        private Visibility _lcdViewVisibility = Visibility.Collapsed;
        private Visibility _indicationViewVisibility = Visibility.Collapsed;
        private Visibility _spodes3IndicationVisibility = Visibility.Collapsed;
        /// <summary>
        /// The classic indication view is shown and the Spodes3 view hidden until
        /// UpdateComponentsVisibility knows the meter type.
        /// </summary>
        private Visibility _stemIndicationVisibility = Visibility.Visible;

        public IndicationModeViewModel()
        {
            // Every place that assigns a new IndicationModel then calls UpdatePool, and the
            // default model gets the same treatment here.
            _model.UpdatePool();
            UpdateLcdCommand = new RelayCommand(UpdateLcdSettings);
            UpdateCommand = new RelayCommand(UpdateIndication);
            UpdateSpodes3Command = new RelayCommand(UpdateSpodes3Indication);
            // Each expander toggle maps Collapsed to Visible and any other state, Visible or
            // Hidden, to Collapsed.
            TamperExpanderCommand = new RelayCommand(() => { TamperViewVisibility = TamperViewVisibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed; });
            LcdExpanderCommand = new RelayCommand(() => { LcdViewVisibility = LcdViewVisibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed; });
            IndicationExpanderCommand = new RelayCommand(() => { IndicationViewVisibility = IndicationViewVisibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed; });
            WriteCommand = new RelayCommand(() =>
            {
                // The completion callback is empty, so a write triggers no reread or status update
                // from this class.
                DlmsManager.Instance.SetIndication(Model.ToDataModel(), () => { });
            });
            WriteSpodes3Command = new RelayCommand(() =>
            {
                DlmsManager.Instance.SetSpodes3Indication(Spodes3Model.ToDataModel(), () => { });
            });
            WriteTamperCommand = new RelayCommand(() =>
            {
                DlmsManager.Instance.SetTamper(TamperModel.GetMode(), () =>
                {
                });
            });
            WriteLcdCommand = new RelayCommand(() =>
            {
                DlmsManager.Instance.SetLcdSettings(LcdModel.GetModel(), () =>
                {
                });
            });
            UpdateTamperCommand = new RelayCommand(() =>
            {
                UpdateTamper();
            });
            // The message may arrive off the UI thread, so the visibility update is queued onto
            // the dispatcher before it touches bound properties.
            Messenger.Default.Register<MeterTypeChangedEvent>(this, (val) => {DispatcherHelper.RunAsync(UpdateComponentsVisibility);});
            SaveCommand = new RelayCommand(Save);
            OpenCommand = new RelayCommand(Open);
            SaveSpodes3Command = new RelayCommand(Spodes3Save);
            OpenSpodes3Command = new RelayCommand(Spodes3Open);
            // If no meter is selected yet, this returns early and the constructor defaults above
            // remain.
            UpdateComponentsVisibility();
        }

        private void UpdateLcdSettings()
        {
            // A failed response leaves the current LcdModel in place; on success a new view model
            // is built from the value and assigned through the notifying property.
            DlmsManager.Instance.ReadLcdSettings((lcdResponse) =>
            {
                if (lcdResponse.IsOk)
                {
                    LcdModel = new LcdSettingsViewModel(lcdResponse.Value);
                }
            });
        }

        private void UpdateTamper()
        {
            // Same pattern as the LCD read: only an OK response replaces TamperModel, otherwise
            // the previous state stays.
            DlmsManager.Instance.ReadTamper((tamperResponse) =>
            {
                if (tamperResponse.IsOk)
                {
                    TamperModel = new TamperViewModel(tamperResponse.Value);
                }
            });
        }

        private void UpdateIndication()
        {
            DlmsManager.Instance.ReadIndication((response) =>
            {
                // The result is applied on the UI thread. A failed response returns without
                // touching Model; on success a new model is built and its pool rebuilt.
                DispatcherHelper.RunAsync(() =>
                {
                    if (!response.IsOk)
                        return;
                    Model = new IndicationModel(response.Value);
                    Model.UpdatePool();
                });                
            });  
        }

        private void UpdateSpodes3Indication()
        {
            // The flag is static, shared by all Spodes3IndicationModel instances, and is set
            // before the read so UpdateModels sees the current meter's phase count.
            Spodes3IndicationModel.SinglePhaseMeterUsed = DlmsManager.Instance.CurrentMeter.IsSinglePhase;
            DlmsManager.Instance.ReadSpodes3Indication((response) =>
            {
                DispatcherHelper.RunAsync(() =>
                {
                    if (!response.IsOk) return;
                    // The existing instance is updated in place, so the Spodes3Model setter and
                    // its change notification are not involved.
                    Spodes3Model.UpdateModels(response.Value);
                });
            });
        }

        private void Spodes3Save()
        {
            // Cancelling the dialog, when ShowDialog returns false or null, ends the method
            // without writing anything.
            SaveFileDialog dlg = new SaveFileDialog {DefaultExt = ".json", Filter = "Индикация (.json)|*.json"};
            if (dlg.ShowDialog() != true)
                return;
            try
            {

                // Only the data model is serialized, the same type Spodes3Open later deserializes.
                var data = JsonConvert.SerializeObject(Spodes3Model.ToDataModel());

                File.WriteAllText(dlg.FileName, data);
            }  
            catch (Exception e)
            {
                // Serialization and file errors are logged to the console and reported on the
                // status panel, not rethrown.
                Console.WriteLine(e);
                StatusPanelHelper.UpdateStatus("Не удалось сохранить файл");
            }
        }

        private void Save()
        {
            SaveFileDialog dlg = new SaveFileDialog {DefaultExt = ".json", Filter = "Индикация (.json)|*.json"};
            if (dlg.ShowDialog() != true) 
                return;
            try
            {
                // Saves IndicationModel's data form, which Open reads back as IndicationDataModel.
                var data = JsonConvert.SerializeObject(Model.ToDataModel());
                File.WriteAllText(dlg.FileName, data);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                StatusPanelHelper.UpdateStatus("Не удалось сохранить файл");
            }
        }

        private void Spodes3Open()
        {
            // No filter is set, so any file can be chosen. Malformed JSON throws into the catch,
            // while content that deserializes to null takes the else branch.
            OpenFileDialog dlg = new OpenFileDialog();
            if (dlg.ShowDialog() != true) return;
            try
            {
                var spodes = JsonConvert.DeserializeObject<Spodes3IndicationDataModel>(File.ReadAllText(dlg.FileName));
                if (spodes != null)
                    Spodes3Model.UpdateModels(spodes);
                else
                    StatusPanelHelper.UpdateStatus("Не удалось открыть файл");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                StatusPanelHelper.UpdateStatus("Не удалось открыть файл");
            }
        }

        private void Open()
        {
            
            OpenFileDialog dlg = new OpenFileDialog();
            if (dlg.ShowDialog() != true) 
                return;
            try
            {
                // A non-null result becomes a fresh IndicationModel, followed by UpdatePool as on
                // every other assignment path.
                var model = JsonConvert.DeserializeObject<IndicationDataModel>(File.ReadAllText(dlg.FileName));
                if (model != null)
                {
                    Model = new IndicationModel(model);
                    Model.UpdatePool();
                }
                else
                {
                    StatusPanelHelper.UpdateStatus("Не удалось открыть файл");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                StatusPanelHelper.UpdateStatus("Не удалось открыть файл");
            }
        }

        private void UpdateComponentsVisibility()
        {
            // Without a current meter nothing is recalculated and the existing flags stay.
            if (DlmsManager.Instance.CurrentMeter == null)
                return;
            TamperExpanderVisibility = DlmsManager.Instance.CurrentMeter.IsTamperSupported ? Visibility.Visible : Visibility.Collapsed;
            // An open tamper view is collapsed if the new meter lacks tamper support; a collapsed
            // view is never opened here.
            if (TamperViewVisibility == Visibility.Visible)
                TamperViewVisibility = DlmsManager.Instance.CurrentMeter.IsTamperSupported ? Visibility.Visible : Visibility.Collapsed;
            // A KFSinglePhase meter hides both indication variants whatever its Spodes3 flag. Any
            // other meter shows exactly one, for example Spodes3 support gives Stem Collapsed and
            // Spodes3 Visible.
            if (DlmsManager.Instance.CurrentMeter is KFSinglePhase)
            {
                StemIndicationVisibility = Visibility.Collapsed;
                Spodes3IndicationVisibility = Visibility.Collapsed;
            }
            else
            {
                if (DlmsManager.Instance.CurrentMeter.IsSpodes3IndicationSupported)
                {
                    StemIndicationVisibility = Visibility.Collapsed;
                    Spodes3IndicationVisibility = Visibility.Visible;
                }
                else
                {
                    StemIndicationVisibility = Visibility.Visible;
                    Spodes3IndicationVisibility = Visibility.Collapsed;
                }
            }
        }

        public Spodes3IndicationModel Spodes3Model
        {
            get => _spodesModel;
            set
            {
                // The setter refreshes the shared phase flag from CurrentMeter before storing a
                // new model.
                Spodes3IndicationModel.SinglePhaseMeterUsed = DlmsManager.Instance.CurrentMeter.IsSinglePhase;
                Set(nameof(Spodes3Model), ref _spodesModel, value);
            }
        }

        public IndicationModel Model
        {
            get => _model;
            // Set raises a property-changed notification only when the reference differs, so
            // bindings switch to the new model.
            set => Set(ref _model, value);
        }

        [JsonIgnore]
        public RelayCommand UpdateCommand { get; set; }

        [JsonIgnore]
        public RelayCommand UpdateSpodes3Command { get; set; }

        [JsonIgnore]
        public RelayCommand WriteCommand { get; set; }
        [JsonIgnore]
        public RelayCommand WriteSpodes3Command { get; set; }
        [JsonIgnore]
        public RelayCommand UpdateTamperCommand { get; set; }
        [JsonIgnore]
        public RelayCommand UpdateLcdCommand { get; set; }
        [JsonIgnore]
        public RelayCommand WriteLcdCommand { get; set; }
        [JsonIgnore]
        public RelayCommand WriteTamperCommand { get; set; }
        [JsonIgnore]
        public RelayCommand SaveCommand { get; set; }
        [JsonIgnore]
        public RelayCommand SaveSpodes3Command { get; set; }
        [JsonIgnore]
        public RelayCommand OpenCommand { get; set; }
        [JsonIgnore] 
        public RelayCommand OpenSpodes3Command { get; set; }
        [JsonIgnore]
        public RelayCommand TamperExpanderCommand { get; set; }
        [JsonIgnore]
        public RelayCommand LcdExpanderCommand { get; set; }
        [JsonIgnore]
        public RelayCommand IndicationExpanderCommand { get; set; }

        /// <summary>
        /// Toggled by IndicationExpanderCommand; the tamper and LCD view properties below are
        /// toggled the same way.
        /// </summary>
        public Visibility IndicationViewVisibility
        {
            get => _indicationViewVisibility;
            set => Set(ref _indicationViewVisibility, value);
        }
        public Visibility TamperViewVisibility
        {
            get => _tamperViewVisibility;
            set => Set(ref _tamperViewVisibility, value);
        }

        public Visibility LcdViewVisibility
        {
            get => _lcdViewVisibility;
            set => Set(ref _lcdViewVisibility, value);
        }

        public TamperViewModel TamperModel
        {
            get => _tamperModel;
            set => Set(ref _tamperModel, value);
        }

        public LcdSettingsViewModel LcdModel
        {
            get => _lcdModel;
            set => Set(ref _lcdModel, value);
        }

        /// <summary>
        /// Titles are looked up through the translator on every read, and this class raises no
        /// change notification for them.
        /// </summary>
        public string ReadFromFileTitle => AppTranslator.GetTranslatedString("Считать из файла");
        public string SaveAsFileTitle => AppTranslator.GetTranslatedString("Сохранить в файл");
        public string ReadFromMeterTitle => AppTranslator.GetTranslatedString("Считать из прибора");
        public string WriteToMeterTitle => AppTranslator.GetTranslatedString("Записать в прибор");

        public string DisplayModesTitle =>
            AppTranslator.GetTranslatedString("Режимы индикации :");

        public string LCDModesTitle =>
            AppTranslator.GetTranslatedString("Режимы LCD:");
        public string BacklightTitle =>
            AppTranslator.GetTranslatedString("Подсветка:");

        public string TamperEventIndicationModesTitle => AppTranslator.GetTranslatedString("Режимы индикации тамперных событий:");

        public string AddDisplayModeTitle =>
            AppTranslator.GetTranslatedString("Добавление нового режима индикации:");

        public string CycleColonTitle =>
            AppTranslator.GetTranslatedString("Цикл:");

        public string ModeColonTitle =>
            AppTranslator.GetTranslatedString("Режим:");

        public string CycleTitle =>
            AppTranslator.GetTranslatedString("Цикл");

        public string ModeTitle =>
            AppTranslator.GetTranslatedString("Режим");

        public string AddModeTitle =>
            AppTranslator.GetTranslatedString("Добавить режим");

        public string DeleteModeTitle =>
            AppTranslator.GetTranslatedString("Удалить режим");

        public string SwitchingTimeIndicationCycleTitle =>
            AppTranslator.GetTranslatedString("Время переключения цикла индикации, с:");

        /// <summary>
        /// Set from the meter's IsTamperSupported flag in UpdateComponentsVisibility.
        /// </summary>
        public Visibility TamperExpanderVisibility
        {
            get => _tamperExpanderVisibility;
            set => Set(ref _tamperExpanderVisibility, value);
        }

        public Visibility LcdExpanderVisibility
        {
            get => _lcdExpanderVisibility;
            set => Set(ref _lcdExpanderVisibility, value);
        }

        /// <summary>
        /// These two are always set together as a pair in UpdateComponentsVisibility, so at most
        /// one indication variant is visible.
        /// </summary>
        public Visibility Spodes3IndicationVisibility
        {
            get => _spodes3IndicationVisibility;
            set => Set(ref _spodes3IndicationVisibility, value);
        }

        public Visibility StemIndicationVisibility
        {
            get => _stemIndicationVisibility;
            set => Set(ref _stemIndicationVisibility, value);
        }


        /// <summary>
        /// Objects of any other type are ignored. Only the Model reference is taken over, and
        /// tamper, LCD, Spodes3 and visibility state are left as they are. The pool is then rebuilt
        /// as after every other Model assignment.
        /// </summary>
        public void RestoreState(object value)
        {
            var viewModel = value as IndicationModeViewModel;
            if (viewModel == null)
                return;
            this.Model = viewModel.Model;
            Model.UpdatePool();
        }
    }
}
