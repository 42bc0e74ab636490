/*
 * One selectable event group, with a title and a checked flag. Every assignment of the flag is
 * reported through CheckedChanged, which EventVisibilitySelectorViewModel listens to.
 */
using DLMSClient.Net;
using GalaSoft.MvvmLight;
using System;
using System.Configuration;

namespace Meter_Config.ViewModel
{
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class EventVisibilityViewModel : ObservableObject
    {
        /// <summary>
        /// Get-only, so only the three-argument constructor gives it a value.
        /// </summary>
        public DLMSClient.Net.DlmsEventsProfiles.GroupId Id { get; }

        private string _title;
        private bool _isChecked;

        public string Title
        {
            get { return _title; }
            set { Set(ref _title, value); }
        }
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                Set(ref _isChecked, value);
                // Fires on every assignment, even when the value did not change.
                CheckedChanged?.Invoke(_isChecked);
            }
        }

        public EventVisibilityViewModel() { }
        /// <summary>
        /// IsChecked is set before anyone can subscribe, so construction raises no CheckedChanged.
        /// </summary>
        public EventVisibilityViewModel(DLMSClient.Net.DlmsEventsProfiles.GroupId id, string title, bool isChecked)
        {
            Id = id;
            Title = title;
            IsChecked = isChecked;
        }

        public event Action<bool> CheckedChanged;
    }
}
