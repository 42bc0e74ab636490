/*
 * Lets the user choose which event groups appear on the journal chart, and stores that choice in
 * the JournalVisibility setting as JSON for a dictionary from GroupId to bool. The constructor
 * fills that setting when it is empty. It then builds one selector model for each profile, holding
 * the visibility entries of that profile's groups. ShowEditor reveals the editor. Save flattens
 * the entries back into the dictionary, stores it, hides the editor and calls the graph refresh
 * callback passed in.
 */
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.DlmsEventsProfiles;
using GalaSoft.MvvmLight.Command;
using Meter_Config.Properties;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows;

namespace Meter_Config.ViewModel
{
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class JournalVisibilitySelectorViewModel : BaseVM
    {
        public List<EventVisibilitySelectorViewModel> Models { get; set; }

        public Action UpdateGraph { get; }

        public System.Windows.Visibility SettingsVisibilty
        {
            get => _settingsVisibilty;
            set => Set(ref _settingsVisibilty, value);
        }

        public RelayCommand SaveCommand { get; }

        public RelayCommand SelectAllCommand { get; }
        public RelayCommand RemoveAllCommand { get; }

        public String SelectEventsToDisplayChartTitle => AppTranslator.GetTranslatedString("Выберите события для отображения на графике:");

        public string SelectAllEventsTitle => AppTranslator.GetTranslatedString("Выбрать все события");

        public string ClearAllEventsTitle => AppTranslator.GetTranslatedString("Очистить все события");

        public string SaveTitle => AppTranslator.GetTranslatedString("Сохранить");


        /// <summary>
        /// Starts hidden, so the editor shows only after ShowEditor and is hidden again by Save.
        /// </summary>
        private System.Windows.Visibility _settingsVisibilty = Visibility.Collapsed;

        public JournalVisibilitySelectorViewModel(Action graphUpd)
        {

            UpdateGraph = graphUpd;
            SaveCommand = new RelayCommand(() => Save());
            // A missing or empty setting is replaced by one that marks every described group
            // visible, and it is saved at once, so the deserialization below has JSON to read.
            if (JournalsSettings.Default.JournalVisibility == null || JournalsSettings.Default.JournalVisibility.Equals(string.Empty))
            {
                JournalsSettings.Default.JournalVisibility = JsonConvert.SerializeObject(
                    GroupIdHelper.Description
                        .ToDictionary(value => value.Key, value => true));
                JournalsSettings.Default.Save();
            }
            var visibilityDictionary = JsonConvert.DeserializeObject<Dictionary<GroupId, bool>>(JournalsSettings.Default.JournalVisibility);

            // Groups absent from the stored JSON default to visible; if the setting holds only {A:
            // false}, group A starts unchecked and every other group starts checked.
            Models = GroupIdHelper.AllProfiles
                .Select(profile => new EventVisibilitySelectorViewModel(
                    GroupIdHelper.EventProfileMapper[profile.Key].Select(group =>
                        new EventVisibilityViewModel(group, GroupIdHelper.Description[group],
                            visibilityDictionary.ContainsKey(group) ? visibilityDictionary[group] : true)).ToList(),
                    profile.Value)).ToList();
            SelectAllCommand = new RelayCommand(() =>
            {
                ChangeStateForAllEvents(true);
            });

            RemoveAllCommand = new RelayCommand(() =>
            {
                ChangeStateForAllEvents(false);
            });
        }

        void ChangeStateForAllEvents(bool value)
        {
            // Sets only the profile-level IsChecked of each selector model.
            Models.ForEach(model => model.IsChecked = value);
        }

        void Save()
        {
            JournalsSettings.Default.JournalVisibility = JsonConvert.SerializeObject(GetData());
            JournalsSettings.Default.Save();
            SettingsVisibilty = Visibility.Collapsed;
            // Runs last, so the chart is redrawn only after the new visibility has been saved.
            UpdateGraph();
        }

        public void ShowEditor()
        {
            SettingsVisibilty = Visibility.Visible;
        }

        public Dictionary<GroupId, bool> GetData()
        {
            // ToDictionary throws ArgumentException if the same Id appears under two profiles.
            return Models.SelectMany(model => model.Events).ToDictionary(pair => pair.Id, pair => pair.IsChecked);
        }
    }


}
