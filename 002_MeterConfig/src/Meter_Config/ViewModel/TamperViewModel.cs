/*
 * Turns a TamperMode flag set into one toggleable model per entry in
 * TamperHelper.TamperDescription, then ORs the active models back into a single TamperMode.
 */
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight;
using System.Collections.Generic;

namespace Meter_Config.ViewModel
{
    public class TamperModel : ObservableObject
    {
        private bool _isActive;
        public bool IsActive
        {
            get { return _isActive; }
            // Set raises a change notification when the value differs, so bound views follow the
            // toggle.
            set { Set(ref _isActive, value); }
        }

        public string Title { get; set; }

        public TamperMode Mode { get; set; }
    }

    public class TamperViewModel
    {
        public List<TamperModel> Models { get; set; }

        public TamperViewModel(TamperMode mode)
        {
            Models = new List<TamperModel>();
            // Flags in mode that have no description entry get no model, so GetMode drops them.
            foreach (var kvp in TamperHelper.TamperDescription)
            {
                Models.Add(new TamperModel
                {
                    Title  = kvp.Value,
                    Mode = kvp.Key,
                    IsActive = mode.HasFlag(kvp.Key)
                });
            }
        }

        public TamperMode GetMode()
        {
            // Starts from no flags, so if no model is active the result is 0.
            TamperMode mode = 0;
            foreach (TamperModel model in Models)
            {
                if (model.IsActive)
                {
                    mode |= model.Mode;
                }
            }
            return mode;
        }
    }

}
