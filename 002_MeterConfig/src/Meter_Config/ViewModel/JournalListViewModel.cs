/*
 * Builds a checkbox list of meter event journals from GroupIdHelper's profile tables and returns
 * the journal types whose boxes are ticked.
 */
using System.Collections.Generic;
using System.Linq;
using DLMSClient.Net.DlmsEventsProfiles;
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight;
using Meter_Config.Managers;

namespace Meter_Config.ViewModel
{
    public class JournalListViewModel
    {
        public List<JournalSelectModel> Models { get; set; }

        /// <summary>
        /// Chooses a source table. Reset mode uses AllProfilesForReset. Otherwise, meters at
        /// Spodes3 or a later protocol use AllProfilesSpodes3, and older ones use AllProfiles.
        /// CurrentMeter is dereferenced in every case. Each entry starts unticked.
        /// </summary>
        public JournalListViewModel(bool forReset = false)
        {
            Models = new List<JournalSelectModel>();

            Dictionary<EventProfileType, string> dictionary = DlmsManager.Instance.CurrentMeter.SupportedProtocol >=
                                                              SupportedProtocol.Spodes3
                ? GroupIdHelper.AllProfilesSpodes3
                : GroupIdHelper.AllProfiles; 

            foreach (var template in forReset ? GroupIdHelper.AllProfilesForReset : dictionary)
            {
                if (forReset)
                {
                    // In reset mode, the PowerEventsProfile journal is left out of the list, so it
                    // can never be selected for reset.
                    if (template.Key == EventProfileType.PowerEventsProfile)//По умолчанию не добавляем первый журнал в список
                        continue;
                }

                Models.Add(new JournalSelectModel()
                {
                    Title = template.Value,
                    Mode = template.Key,
                    IsActive = false
                });
            }
        }

        /// <summary>
        /// Returns the Mode of each ticked entry in list order, or an empty array when none are
        /// ticked.
        /// </summary>
        public EventProfileType[] GetModes()
        {
            return Models.Where(model => model.IsActive).Select(model => model.Mode).ToArray();
        }
    }

    /// <summary>
    /// One checkbox row. Only IsActive raises change notification, because Title and Mode are fixed
    /// when the list is built.
    /// </summary>
    public class JournalSelectModel : ObservableObject
    {
        private bool _isActive;

        public bool IsActive
        {
            get => _isActive;
            set => Set(() => IsActive, ref _isActive, value);
        }

        public string Title { get; set; }
        public EventProfileType Mode { get; set; }
    }
}
