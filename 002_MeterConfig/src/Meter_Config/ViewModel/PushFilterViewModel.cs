/*
 * Presents each push event flag as a checkable item and combines the checked ones back into a
 * bitmask. The constructor fills Models, marking each item active when the given mode has its
 * flag. It also fills a parallel CurrentStateModels list with the same descriptions, all inactive.
 * GetMode ORs the Mode of every active item in Models.
 */
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight;
using System.Collections.Generic;
using System.Windows;

namespace Meter_Config.ViewModel
{
    /// <summary>
    /// One selectable flag: its description, its flag value and its checked state; only IsActive
    /// raises change notifications.
    /// </summary>
    public class PushFilterModel : ObservableObject
    {
        private bool _isActive;

        public bool IsActive
        {
            get => _isActive;
            set => Set(() => IsActive, ref _isActive, value);
        }

        public string Title { get; set; }

        public PushEventBitMap Mode { get; set; }

    }

    public class PushFilterViewModel : ObservableObject
    {
        private List<PushFilterModel> models = new List<PushFilterModel>();
        private List<PushFilterModel> currentStateModels = new List<PushFilterModel>();

        public List<PushFilterModel> Models
        {
            get => models;
            set => Set(() => Models, ref models, value);
        }


        public List<PushFilterModel> CurrentStateModels
        {
            get => currentStateModels;
            set => Set(() => CurrentStateModels, ref currentStateModels, value);
        }


        public PushFilterViewModel(PushEventBitMap mode)
        {
            // Models is built in a local list and assigned once so it raises a single change.
            // CurrentStateModels is filled in place on its initialized field and raises none.
            var models = new List<PushFilterModel>();

            foreach (var description in PushEventHelper.PushDescription)
            {
                models.Add(new PushFilterModel()
                {
                    Title = description.Value,
                    Mode = description.Key,
                    IsActive = mode.HasFlag(description.Key)
                });
                CurrentStateModels.Add(new PushFilterModel()
                {
                    Title = description.Value,
                    Mode = description.Key,
                    IsActive = false
                });
            }

            Models = models;
        }

        /// <summary>
        /// Starts from the zero value and ignores CurrentStateModels; for example, active items
        /// with flags 1 and 4 give 5.
        /// </summary>
        public PushEventBitMap GetMode()
        {
            var mode = default(PushEventBitMap);
            foreach (var model in Models)
            {
                if (model.IsActive) mode |= model.Mode;
            }

            return mode;
        }
    }
}
