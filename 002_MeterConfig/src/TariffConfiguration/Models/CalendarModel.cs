/*
 * Builds one year of twelve Month objects and spreads the tariff day profiles, weeks, seasons and
 * special days over them. ApplySeassons passes a running week counter and day counter from month
 * to month through out parameters. If the calendar year is later than the activation year, the
 * months of the earlier years are replayed first so the counters reach the right values. Then the
 * year's own months are processed in order.
 */
using Meter_Config.Models.Tariff.TariffModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Meter_Config.ViewModel
{
    public class CalendarModel
    {
        int _year;

        public CalendarModel(int year)
        {
            _year = year;

            Months = new List<Month>();
            // Months are numbered 1 to 12, and each one gets the calendar year.
            for (int i = 1; i <= 12; i++)
            {
                Months.Add(new Month(i, year));
            }
        }

        public List<Month> Months { get; set; }

        internal void ApplySeassons(
            ObservableCollection<DayUIModel> daysModels,
            ObservableCollection<WeekModel> weekModels,
            ObservableCollection<SeasonModel> seasonsModels,
            ObservableCollection<SpecialDay> specialDaysModels,
            DateTime activationDate        
            )
        {
            // The two counters pass into each Month.ApplySeassons call and return through its out
            // parameters, so every month starts where the previous one stopped.
            int weekNumber = 0;
            int dayNumber = 0;

            // With activation in 2022 and _year 2024, all months of 2022 and 2023 run on temporary
            // Month objects that are not kept. Their final counters then feed January 2024. This
            // loop has no try/catch, so an exception here leaves the method.
            if (_year > activationDate.Year)
            {
                for (int iyear = activationDate.Year; iyear < _year; iyear++)
                {
                    for (int imonth = 1; imonth <= 12; imonth++)
                    {
                        var month = new Month(imonth, iyear);
                        month.ApplySeassons(daysModels, weekModels, seasonsModels, specialDaysModels, weekNumber, dayNumber, activationDate, out weekNumber, out dayNumber);
                    }
                }
            }


            foreach (var month in Months)
            {
                try 
                {
                    month.ApplySeassons(daysModels, weekModels, seasonsModels, specialDaysModels, weekNumber, dayNumber, activationDate, out weekNumber, out dayNumber);
                }
                catch(Exception)
                {
                    // The first month that throws stops all later months, and earlier months keep
                    // what they received.
                    break;
                }
            }
        }
    }
}
