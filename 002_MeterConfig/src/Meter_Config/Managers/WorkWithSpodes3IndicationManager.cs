/*
 * Edits the list of display modes a Spodes 3 meter shows on each indication cycle and converts
 * that list to and from DLMSClient's data model. The mode catalogue is a JSON dictionary read from
 * an embedded resource, in a general or single-phase variant, and it is parsed anew on every
 * access. Relay commands bound from the view add and remove entries, while UpdateModels and
 * ToDataModel carry the list between meter data and the screen. Each entry model looks up its own
 * display text in the same catalogue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DLMSClient.Net;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using System.Linq;
using Meter_Config.Properties;
using DLMSClient.Net.BaseTypes;
using System.Windows.Forms;
using System.Windows.Controls;

namespace Meter_Config.Managers
{
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptOut)]
    public class Spodes3IndicationModel : ObservableObject
    {
        /// <summary>
        /// Chooses which resource IndicationModeDictionary reads; Pool and StringPool ignore it and
        /// ask the current meter instead.
        /// </summary>
        public static bool SinglePhaseMeterUsed = false;

        /// <summary>
        /// Maps each cycle's display name to the logical-name string stored as CycleObis;
        /// UpdateModels searches it by value, so values must stay unique.
        /// </summary>
        private static Dictionary<string, string> _allModes = new Dictionary<string, string>
        {
            { "Автопрокрутка", "0.0.21.0.1.255" },
            { "По кнопке", "0.0.21.0.2.255" },
        };

        /// <summary>
        /// Reads and deserializes the resource on each get, returning a new dictionary every time.
        /// </summary>
        public static Dictionary<string, string> IndicationModeDictionary
        {
            get
            {
                return SinglePhaseMeterUsed ? GetIndicationModeDictionary(singlePhase: true) : GetIndicationModeDictionary();
            }
        }

        public RelayCommand<object> ResultsSelectionChangedCommand { get; set; }

        private string _newSelectedMode;

        /// <summary>
        /// Holds a display text from the catalogue's values, not a key; CreateNewMode maps it back
        /// to the key.
        /// </summary>
        [JsonIgnore]
        public string NewSelectedMode
        {
            get
            {
                return _newSelectedMode;
            }
            set
            { 
                Set(() => NewSelectedMode, ref _newSelectedMode, value);
            }
        }
        
        private static Dictionary<string, string> GetIndicationModeDictionary()
        {
            var indicationRawResource = System.Text.Encoding.UTF8.GetString(Properties.Resources.Spodes3Indication);
            return Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(indicationRawResource);
        }

        private static Dictionary<string, string> GetIndicationModeDictionary(bool singlePhase)
        {
            string indicationRawResource;
            if (singlePhase)
			{
                indicationRawResource = System.Text.Encoding.UTF8.GetString(Properties.Resources.Spodes3IndicationSinglePhase);
            }
            else
            {
                indicationRawResource = System.Text.Encoding.UTF8.GetString(Properties.Resources.Spodes3Indication);
            }
            return Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(indicationRawResource);
        }

        private string _selectedModel;
        public string SelectedModel
        {
            get
            {
                return _selectedModel;
            }
            set
            {
                Set(() => SelectedModel, ref _selectedModel, value);
            }
        }

        private ObservableCollection<Spodes3IndicationModeModel> _models = new ObservableCollection<Spodes3IndicationModeModel>();

        public ObservableCollection<Spodes3IndicationModeModel> Models { get => _models; set => Set(() => Models, ref _models, value); }

        /// <summary>
        /// Reads IsSinglePhase from DlmsManager's current meter and parses the matching resource on
        /// every get.
        /// </summary>
        [JsonIgnore]
        public List<string> Pool
        {
            get { 
                return GetIndicationModeDictionary(DlmsManager.Instance.CurrentMeter.IsSinglePhase).Keys.ToList();
            }
        }

        [JsonIgnore]
        public List<string> StringPool
        {
            get
            {
                return GetIndicationModeDictionary(DlmsManager.Instance.CurrentMeter.IsSinglePhase).Values.ToList();
            }
        }

        public List<string> Modes { get; set; } = _allModes.Keys.ToList();

        [JsonIgnore]
        public RelayCommand CreateNewMode { get; set; }
        [JsonIgnore]
        public RelayCommand RemoveSelectedMode { get; set; }

        /// <summary>
        /// Snapshot copied by ResultsSelectionChangedCommand, so removing items from Models never
        /// changes the list being iterated; it stays as it is until the next selection change.
        /// </summary>
        private List<Spodes3IndicationModeModel> SelectedItems { get; set; }

        public Spodes3IndicationModel()
        {
            Init();
        }

        private void Init()
        {
            // The parameter must be an IList whose items are all Spodes3IndicationModeModel,
            // otherwise Cast throws InvalidCastException while the list is built.
            ResultsSelectionChangedCommand = new RelayCommand<object>((selectedItemsRaw) =>
            {
                var selectedItems = (System.Collections.IList)selectedItemsRaw;
                this.SelectedItems = selectedItems.Cast<Spodes3IndicationModeModel>().ToList();
            });

            // Needs both a cycle and a mode text. The text is matched against catalogue values to
            // find the key, an entry with the same cycle and key is not added twice, and
            // SelectedModel must be a key of _allModes or the indexer throws. The list is then
            // re-sorted by Cycle into a new collection even when nothing was added, which raises
            // the Models change notification.
            CreateNewMode = new RelayCommand(() =>
            {
                if (NewSelectedMode != null && SelectedModel != null)
                {
                    foreach (var mode in IndicationModeDictionary)
                    {
                        if (mode.Value.Equals(NewSelectedMode))
                        {
                            if (Models.Any(d => d.Cycle == SelectedModel && d.Mode == mode.Key))
                            {
                                break;
                            }
                            Models.Add(new Spodes3IndicationModeModel(SelectedModel, _allModes[SelectedModel] , mode.Key));
                            break;
                        }
                    }
                    Models = new ObservableCollection<Spodes3IndicationModeModel>(Models.OrderBy(i => i.Cycle));
                }
            });
            RemoveSelectedMode = new RelayCommand(() =>
            {
                if (SelectedItems != null && SelectedItems.Count > 0)
                {
                    foreach (var removeItem in SelectedItems)
                    {
                            Models.Remove(removeItem);
                    }
                }
            });
        }

        public void UpdateModels(DLMSClient.Net.Spodes3IndicationDataModel loadedModel)
        {
            // Each loaded entry's CycleObis must be one of the _allModes values, otherwise First
            // throws InvalidOperationException; the cycle display name is recovered from that
            // match.
            Models = new ObservableCollection<Spodes3IndicationModeModel>(loadedModel.Models.Select(model => 
                                            new Spodes3IndicationModeModel(_allModes.First(d => d.Value == model.CycleObis).Key, model.CycleObis, model.Mode)));
        }

        public DLMSClient.Net.Spodes3IndicationDataModel ToDataModel()
        {
            DLMSClient.Net.Spodes3IndicationDataModel model = new DLMSClient.Net.Spodes3IndicationDataModel();
            // Only CycleObis and Mode are kept; the cycle name is rebuilt from _allModes when the
            // data is loaded again.
            model.Models = Models.Select(modeModel => modeModel.ToDataModel()).ToList();
            return model;
        }
    }
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptOut)]
    public class Spodes3IndicationModeModel : ObservableObject
    {
        private string mode;
        private string modeString;

        private string cycle;

        public string Cycle { get => cycle; set => Set(() => Cycle, ref cycle, value); }

        /// <summary>
        /// Set only in the constructor; it identifies the cycle in the data model.
        /// </summary>
        public string CycleObis { get; }

        /// <summary>
        /// Assigns the field without Set, so no change event is raised for Mode itself; ModeString
        /// gets the catalogue text, or the raw key when the catalogue has none. A null key makes
        /// ContainsKey throw ArgumentNullException, and each assignment parses the resource up to
        /// twice.
        /// </summary>
        public string Mode
        {
            get => mode;
            set
            {
                mode = value;
                if (Spodes3IndicationModel.IndicationModeDictionary.ContainsKey(mode))
                {
                    ModeString = Spodes3IndicationModel.IndicationModeDictionary[mode];
                }
                else
                {
                    ModeString = mode.ToString();
                }
            }
        }
        public string ModeString
        {
            get => modeString;
            set
            {
                Set(() => ModeString, ref modeString, value);
            }
        }
        public Spodes3IndicationModeModel(string cycleName, string cycleObis, string mode)
        {
            Cycle = cycleName;
            CycleObis = cycleObis;
            Mode = mode;
        }

        public DLMSClient.Net.Spodes3IndicationModeDataModel ToDataModel()
        {
            return new DLMSClient.Net.Spodes3IndicationModeDataModel
            {
                CycleObis = CycleObis,
                Mode = Mode,
            };
        }
    }
}
