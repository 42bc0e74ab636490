using GalaSoft.MvvmLight.Command;
using Gurux.DLMS.Objects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace Meter_Config.Models.Tariff.TariffModels
{
    public class DayInWeekModel
    {
        private readonly Func<List<string>> _getDays;

        public DayInWeekModel(string title, string selectedIndex, Func<List<string>> getDays)
        {
            Title = title;
            SelectedIndex = selectedIndex;
            _getDays = getDays;
        }

        public string Title { get; }

        public string SelectedIndex { get; set; }

        public List<string> Indexes => _getDays();

        public int IntIndex => int.Parse(SelectedIndex);
    }

    public class WeekModel
    {
        private static readonly string[] DaysTitle = { "Пн", "Вт", "Ср", "Чт", "Пт", "Сб", "Вс" };

        public WeekModel(string index, int[] days, Func<List<string>> getDays)
        {
            Index = index;
            DayModels = DaysTitle.Select((title, i) => new DayInWeekModel(title, days?[i].ToString() ?? getDays().FirstOrDefault(), getDays)).ToArray();
        }

        public string Index { get; set; }

        public DayInWeekModel[] DayModels { get; }
    }

    /// <summary>
    /// Недельные профили тарифного расписания
    /// </summary>
    public class WeekViewModel
    {
        private readonly Func<List<string>> _getDays;

        public WeekViewModel(Func<List<string>> getDays)
        {
            _getDays = getDays;
            AddCommand = new RelayCommand(() => Models.Add(new WeekModel((Models.Count + 1).ToString(), null, _getDays)));
            RemoveCommand = new RelayCommand<WeekModel>(week => Models.Remove(week));
        }

        public ObservableCollection<WeekModel> Models { get; } = new ObservableCollection<WeekModel>();

        public RelayCommand AddCommand { get; }

        public RelayCommand<WeekModel> RemoveCommand { get; }

        public List<string> GetWeeks() => Models.Select(week => week.Index).ToList();

        public void Init(List<GXDLMSWeekProfile> profiles)
        {
            Models.Clear();
            foreach (var profile in profiles ?? new List<GXDLMSWeekProfile>())
                Models.Add(new WeekModel(Encoding.ASCII.GetString(profile.Name),
                    new[] { profile.Monday, profile.Tuesday, profile.Wednesday, profile.Thursday, profile.Friday, profile.Saturday, profile.Sunday },
                    _getDays));
        }

        public bool IsValid()
        {
            var days = _getDays();
            return Models.Count > 0 && GetWeeks().Distinct().Count() == Models.Count
                && Models.All(week => week.DayModels.All(day => days.Contains(day.SelectedIndex)));
        }
    }
}
