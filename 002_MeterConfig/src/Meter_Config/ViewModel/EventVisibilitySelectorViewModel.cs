/*
 * Drives a tri-state "select all" check over a list of event visibility items. Each child raises
 * CheckedChanged, which makes the parent recompute its state, and setting the parent to true or
 * false pushes that value to every child. BlockUpdate stops the children's notifications from
 * recomputing the parent while that push runs. Init must be called after Events is assigned.
 */
using GalaSoft.MvvmLight;
using Meter_Config.Models.Journals.Shared;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Meter_Config.ViewModel
{
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class EventVisibilitySelectorViewModel : ObservableObject
    {
        public EventVisibilitySelectorViewModel() { }
        public EventVisibilitySelectorViewModel(List<EventVisibilityViewModel> events, string title)
        {
            Events = events;
            Title = title;
        }
        /// <summary>
        /// Adds the handler to each child on every call, so calling it twice makes each child
        /// notify the parent twice.
        /// </summary>
        public void Init()
        {
            UpdateIsCheked();
            Events.ForEach(ev => ev.CheckedChanged += CheckedChanged);
        }


        private void CheckedChanged(bool obj)
        {
            if (!BlockUpdate) UpdateIsCheked();
        }

        private List<EventVisibilityViewModel> _events;
        private string _title;
        bool BlockUpdate = false;

        /// <summary>
        /// Gives true when all children are checked, false when none are, and null when they are
        /// mixed; for example [true, false] gives null. An empty list counts as all checked in both
        /// tests and gives true.
        /// </summary>
        public void UpdateIsCheked()
        {
            bool allTrue = _events.All(value => value.IsChecked);
            bool allFalse = _events.All(value => !value.IsChecked);
            IsChecked = (allTrue || allFalse) ? allTrue : (bool?)null;
        }

        private bool? _isChecked;
        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                Set(ref _isChecked, value);
                UpdateEventsVisibility();
            }
        }

        private void UpdateEventsVisibility()
        {
            // A null (mixed) state leaves the children as they are.
            if (!IsChecked.HasValue) return;

            BlockUpdate = true;
            Events.ForEach(ev => ev.IsChecked = IsChecked.Value);
            BlockUpdate = false;
        }

        public List<EventVisibilityViewModel> Events
        {
            get => _events; set
            {
                Set(ref _events, value);
            }
        }

        public string Title
        {
            get { return _title; }
            set { Set(ref _title, value); }
        }

        internal bool IsActive(JournalGroup group)
        {
            // Single throws unless exactly one child's Title equals the group caption.
            return Events.Single(value => value.Title.Equals(group.Caption)).IsChecked;
        }
    }
}
