using Meter_Config.Models.Tariff.TariffModels;
using System;
using System.Collections.ObjectModel;

namespace Meter_Config.ViewModel
{
    public class UserTarrifScheduleDataModel
    {
        /// <summary>
        /// Модель дня
        /// </summary>
        public ObservableCollection<DayUIModel> Days { get; set; }
        /// <summary>
        /// Модель недели
        /// </summary>
        public ObservableCollection<WeekModel> Weeks { get; set; }
        /// <summary>
        /// Модель сезона
        /// </summary>
        public ObservableCollection<SeasonModel> Seasons { get; set; }
        /// <summary>
        /// Модель особого дня
        /// </summary>
        public ObservableCollection<SpecialDay> SpecialDays { get; set; }
        /// <summary>
        /// Время активации тарифного расписания
        /// </summary>
        public DateTime ActivationDate { get; set; }
        /// <summary>
        /// Флаг, указывает на то, что необходимо записать тарифное расписание в режиме "запись сразу"
        /// </summary>
        public bool ActivationNow { get; set; }

        public UserTarrifScheduleDataModel(ObservableCollection<DayUIModel> days, ObservableCollection<WeekModel> weeks, ObservableCollection<SeasonModel> seasons, ObservableCollection<SpecialDay> specialDays, DateTime activationDate, bool activationNow)
        {
            ActivationDate = activationDate;
            ActivationNow = activationNow;
            Days = days;
            Weeks = weeks;
            Seasons = seasons;
            SpecialDays = specialDays;
        }
    }
}
