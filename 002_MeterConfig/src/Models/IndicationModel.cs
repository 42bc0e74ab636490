/*
 * Holds the editable list of display modes shown by the meter, each placed in a numbered cycle,
 * plus the switch time, and converts to and from IndicationDataModel. The table of known modes is
 * read once from an embedded JSON resource into a static dictionary. Both IndicationModel and
 * IndicationModeModel use it to turn mode bytes into names. The add and remove commands edit
 * Models and then call UpdatePool, which recomputes the modes still free and the highest cycle a
 * new mode may take. Removal also closes gaps in the cycle numbers.
 */
using DLMSClient.Net;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Gurux.DLMS.Objects;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using static Gurux.DLMS.Objects.GXDLMSRegister;

namespace Meter_Config.Managers
{
    /// <summary>
    /// With opt-out serialization every public member is written to JSON unless marked JsonIgnore,
    /// so SwitchTime and Models are written while the members marked below stay out.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class IndicationModel : ObservableObject
    {
        public RelayCommand<object> ResultsSelectionChangedCommand { get; set; }

        private string _newSelectedMode;

        [JsonIgnore]
        public int NewCycle
        {
            get => _newCycle; set { Set(ref _newCycle, value); }
        }

        [JsonIgnore]
        public int MaxCycle { get => _maxCycle; set => Set(ref _maxCycle, value); }

        [JsonIgnore]
        public string NewSelectedMode
        {
            get => _newSelectedMode; set
            {
                Set(ref _newSelectedMode, value);
            }
        }

        /// <summary>
        /// Keys in the resource are numeric strings parsed with byte.Parse, so a key that is not a
        /// number or lies outside 0–255 throws, and two keys that parse to the same byte throw on
        /// Add. Because this runs in a static initializer, such a failure surfaces as
        /// TypeInitializationException on first use of the type.
        /// </summary>
        private static Dictionary<byte, string> GetIndicationModeDictionary()
        {
            string indicationData = Encoding.UTF8.GetString(Properties.Resources.IndicationList);
            var rawData = JsonConvert.DeserializeObject<Dictionary<string, string>>(indicationData);
            var indicationDictionary = new Dictionary<byte, string>();
            foreach (var rawItem in rawData)
            {
                indicationDictionary.Add(byte.Parse(rawItem.Key), rawItem.Value);
            }
            return indicationDictionary;
        }

        public uint SwitchTime {
            get => _switchTime;
            set => Set(ref _switchTime, value);
        }

        public ObservableCollection<IndicationModeModel> Models
        {
            get => _models;
            set
            {
                Set("Models", ref _models, value);
            }
        }

        [JsonIgnore]
        public List<string> StringPool
        {
            get => _stringPool;
            set => Set("StringPool", ref _stringPool, value);
        }

        [JsonIgnore]
        public List<byte> Pool { get; set; } = new List<byte>();


        [JsonIgnore]
        public RelayCommand CreateNewMode { get; set; }

        [JsonIgnore]
        public RelayCommand RemoveSelectedMode { get; set; }

        [JsonIgnore]
        public static Dictionary<byte, string> IndicationModeDictionary { get; } = GetIndicationModeDictionary();

        private List<IndicationModeModel> SelectedItems { get; set; }

        ObservableCollection<IndicationModeModel> _models = new ObservableCollection<IndicationModeModel>();

        private int _newCycle = 1;
        private List<string> _stringPool;
        private int _selectedTableIndex;
        private int _maxCycle = 1;
        private uint _switchTime;
        private List<DataGridCellInfo> _selectedCells;

        /// <summary>
        /// Init must run first so the commands exist; the loaded entries are copied into new
        /// IndicationModeModel objects rather than shared.
        /// </summary>
        public IndicationModel(IndicationDataModel loadedModel)
        {
            Init();

            SwitchTime = loadedModel.SwitchTime;
            Models = new ObservableCollection<IndicationModeModel>(loadedModel.Models.Select(model => new IndicationModeModel(model.Cycle, model.Mode)));
        }

        public IndicationModel()
        {
            Init();
        }
        private void Init()
        {
            // The view passes its selected rows as a non-generic IList, and every entry must be an
            // IndicationModeModel or Cast throws. The rows are copied, so later changes to the
            // view's list do not alter SelectedItems.
            ResultsSelectionChangedCommand = new RelayCommand<object>(selectedItemsRaw =>
            {
                IList selectedItems = (IList)selectedItemsRaw;
                SelectedItems = selectedItems.Cast<IndicationModeModel>().ToList();
            });

            CreateNewMode = new RelayCommand(() => {
                if (NewSelectedMode != null)
                {
                    // Every dictionary entry whose name equals the chosen text is added at
                    // NewCycle, so duplicate names in the resource would add more than one mode.
                    foreach(var item in IndicationModeDictionary)
                    {
                        if(item.Value.Equals(NewSelectedMode))
                        {
                            Models.Add(new IndicationModeModel(NewCycle, item.Key));
                        }
                    }

                    // Replacing Models with a sorted copy keeps cycles in ascending order, which
                    // SequenceFindMissings relies on. OrderBy is stable, so modes within one cycle
                    // keep their insertion order.
                    Models = new ObservableCollection<IndicationModeModel>(Models.OrderBy(i => i.Cycle));
                    UpdatePool();
                }
            });

            RemoveSelectedMode = new RelayCommand(() =>
            {
                if (SelectedItems != null && SelectedItems.Count > 0)
                {
                    foreach (var selectedItem in SelectedItems)
                    {
                        Models.Remove(selectedItem);
                    }

                    // Cycle numbers are compacted until no gap remains: each pass takes the lowest
                    // missing number and shifts every higher cycle down by one. Example: cycles 1,
                    // 3, 3 yield missing 2 and become 1, 2, 2, and the next pass finds nothing.
                    // Cycles 2, 3 yield missing 1 and become 1, 2.
                    var emptyCyclesList = SequenceFindMissings(Models.Select(m => m.Cycle).ToList());
                    while (emptyCyclesList != null && emptyCyclesList.Count() > 0)
                    {
                        var emptyCycle = emptyCyclesList.First();
                        foreach (var model in Models)
                        {
                            if (emptyCycle < model.Cycle)
                            {
                                model.Cycle -= 1;
                            }
                        }
                        emptyCyclesList = SequenceFindMissings(Models.Select(m => m.Cycle).Distinct().ToList());
                    }

                    UpdatePool();
                }
            });
        }


        /// <summary>
        /// Copies SwitchTime and each mode's cycle and byte into a new IndicationDataModel; the
        /// commands, selection and pools are not part of it.
        /// </summary>
        public IndicationDataModel ToDataModel()
        {
            IndicationDataModel dataModel = new IndicationDataModel
            {
                SwitchTime = SwitchTime
            };
            dataModel.Models = Models.Select(model => model.ToDataModel()).ToList();
            return dataModel;
        }

        /// <summary>
        /// Expects the list in ascending order, since it sorts only when it had to append the zero.
        /// It also adds to the list passed in, so callers hand it a fresh ToList copy.
        /// </summary>
        private IEnumerable<int> SequenceFindMissings(IList<int> sequence)
        {
            //Добавление нулевого элемента, если не нашли, т.к. происходит удаление
            //последнего элемента и нужно его тоже добавить в пул.
            if (!sequence.Contains(0))
            {
                sequence.Add(0);
                sequence = sequence.OrderBy(m => m).ToList();
            }

            var missing = new List<int>();
            if (sequence != null && sequence.Any())
            {
                // Aggregate walks consecutive pairs, carrying the later value forward; a gap of
                // diff numbers adds the diff values just below the later one. Example: for [0, 2,
                // 3], step 0→2 has diff 1 and adds Range(1, 1) = [1], step 2→3 adds nothing, and
                // equal neighbours give diff −1 and add nothing.
                sequence
                .Aggregate((seed, aggr) =>
                {
                    var diff = aggr - seed - 1;
                    if (diff > 0) missing.AddRange(Enumerable.Range(aggr - diff, diff));
                    return aggr;
                });
            }
            return missing;
        }

        /// <summary>
        /// Rebuilds Pool and StringPool from scratch as the dictionary's modes that no model uses,
        /// with each byte and its name at the same position in both lists. New list instances are
        /// assigned so bindings see the change. MaxCycle example: highest used cycle 2 gives 3,
        /// highest 4 or more gives 5, and no models gives 1.
        /// </summary>
        public void UpdatePool() {
            List<byte> pool = new List<byte>();
            List<string> stringPool = new List<string>();
            var taken = new List<IndicationModeModel>(Models);
            foreach (var v in IndicationModeDictionary.Keys)
            {
                if (!taken.Exists(s => s.Mode == v))
                {
                    pool.Add(v);
                    stringPool.Add(IndicationModeDictionary[v]);
                }
            }
            Pool = pool;
            StringPool = stringPool;

            //Проверяем самый максимальный цикл, максимум может быть только на 1 больше
            MaxCycle = System.Math.Min(Models.Count>0? Models.Select(m => m.Cycle).Max()+1:1, 5);
            //И иcправляем new cycle, если он больше max cycle
            if (NewCycle > MaxCycle)
            {
                NewCycle = 1;
            }
        }

    }

    [JsonObject(MemberSerialization.OptOut)]
    public class IndicationModeModel:ObservableObject
    {
        private byte mode;
        private string modeString;
        private int cycle;

        public int Cycle
        {
            get => cycle;
            set => Set(ref cycle, value);
        }
        /// <summary>
        /// Setting Mode also sets ModeString to the dictionary name, or to the byte's decimal text
        /// for a code missing from the table.
        /// </summary>
        public byte Mode
        {
            get => mode; 
            set {
                mode = value;
                if(IndicationModel.IndicationModeDictionary.ContainsKey(mode))
                {
                    ModeString = IndicationModel.IndicationModeDictionary[mode];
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
            set => Set(ref modeString, value);
        }


        public IndicationModeModel(int cycle, byte mode)
        {
            Cycle = cycle;
            Mode = mode;
        }

        

        /// <summary>
        /// Produces the serializable form holding only cycle and mode; ModeString is rebuilt from
        /// the dictionary when a model is constructed again.
        /// </summary>
        public IndicationModeDataModel ToDataModel()
        {
            return new IndicationModeDataModel
            {
                Cycle = Cycle,
                Mode = Mode
            };
        }
    }

}
