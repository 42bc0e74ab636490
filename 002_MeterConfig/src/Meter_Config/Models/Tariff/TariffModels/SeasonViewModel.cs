using GalaSoft.MvvmLight.Command;
using Gurux.DLMS.Objects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace Meter_Config.Models.Tariff.TariffModels
{
    public class SeasonModel
    {
        private readonly Func<List<string>> _getWeeks;

        public SeasonModel(string index, string selectedWeek, DatePickerModel datePicker, Func<List<string>> getWeeks)
        {
            Index = index;
            SelectedWeek = selectedWeek;
            DatePicker = datePicker;
            _getWeeks = getWeeks;
        }

        public string Index { get; set; }

        public string SelectedWeek { get; set; }

        public List<string> Weeks => _getWeeks();

        public DatePickerModel DatePicker { get; }
    }

    /// <summary>
    /// Сезонные профили тарифного расписания
    /// </summary>
    public class SeasonViewModel
    {
        private readonly Func<List<string>> _getWeeks;

        public SeasonViewModel(Func<List<string>> getWeeks)
        {
            _getWeeks = getWeeks;
            AddCommand = new RelayCommand(() => Models.Add(new SeasonModel((Models.Count + 1).ToString(), _getWeeks().FirstOrDefault(), new DatePickerModel(), _getWeeks)));
            RemoveCommand = new RelayCommand<SeasonModel>(season => Models.Remove(season));
        }

        public ObservableCollection<SeasonModel> Models { get; } = new ObservableCollection<SeasonModel>();

        public RelayCommand AddCommand { get; }

        public RelayCommand<SeasonModel> RemoveCommand { get; }

        public void Init(List<GXDLMSSeasonProfile> profiles)
        {
            Models.Clear();
            foreach (var profile in profiles ?? new List<GXDLMSSeasonProfile>())
                Models.Add(new SeasonModel(Encoding.ASCII.GetString(profile.Name), Encoding.ASCII.GetString(profile.WeekName), new DatePickerModel(profile.Start), _getWeeks));
        }

        /// <summary>
        /// Сезоны должны ссылаться на существующие недели и идти по возрастанию даты начала
        /// </summary>
        public bool IsValid()
        {
            var weeks = _getWeeks();
            return Models.Count > 0 && Models.All(season => weeks.Contains(season.SelectedWeek))
                && Models.Zip(Models.Skip(1), (first, second) => first.DatePicker.Date < second.DatePicker.Date).All(ordered => ordered);
        }
    }
}
