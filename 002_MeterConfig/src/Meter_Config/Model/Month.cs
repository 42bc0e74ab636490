/*
 * Builds a calendar month of Day objects laid out on a Monday-first grid, then gives each day a
 * day template drawn from tariff seasons, week profiles and special days. ApplySeassons walks the
 * days in date order and moves two cursors forward, one into the season list and one into the
 * special-day list. It takes both cursors in as parameters and hands them back through out
 * parameters, so consecutive months can be processed in turn. Stored dates with skipped year,
 * month or day fields are completed from the day being checked before any comparison.
 */
using System;
using System.Collections.Generic;
using Gurux.DLMS;
using Gurux.DLMS.Enums;
using System.Collections.ObjectModel;
using Meter_Config.Models.Tariff.TariffModels;
using System.Linq;
using System.Globalization;
using Meter_Config.ViewModel;

namespace Meter_Config
{
    public class Month
    {
        /// <summary>
        /// Monday-first position of each weekday, used both for the grid and as the index into a
        /// week profile's DayModels.
        /// </summary>
        static Dictionary<DayOfWeek, int> IndexOfDay = new Dictionary<DayOfWeek, int>()
        {
            {DayOfWeek.Monday,0 },
            {DayOfWeek.Tuesday,1 },
            {DayOfWeek.Wednesday,2 },
            {DayOfWeek.Thursday,3 },
            {DayOfWeek.Friday,4 },
            {DayOfWeek.Saturday,5 },
            {DayOfWeek.Sunday,6 },
        };
        public List<string> DaysTitle { get; set; } = new List<string> { "Пн", "Вт", "Ср", "Чт", "Пт", "Сб", "Вс" };
        public Month(int month, int year)
        {
            Days = new List<Day>();
            DateTime firstOfMonth = new DateTime(year, month, 1);
            MonthTitle = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month);
            // DayOfWeek counts Sunday as 0, so Sunday gives -1 and is mapped to 6. A month
            // starting on Wednesday (3) gets offset 2, meaning two empty cells before day 1.
            int offset = (int)firstOfMonth.DayOfWeek - 1; 
            DaysOffset = offset < 0 ? 6 : offset; 
            for (int i = 1; i <= DateTime.DaysInMonth(year, month); i++)
                Days.Add(new Day(new DateTime(year, month, i)));
        }
        public string MonthTitle { get; set; }
        public int DaysOffset { get; set; }
        public List<Day> Days { get; set; }

        internal void ApplySeassons(ObservableCollection<DayUIModel> daysModels, ObservableCollection<WeekModel> weekModels, ObservableCollection<SeasonModel> seasonsModels,ObservableCollection<SpecialDay> specialDaysModels, int startIndex,int startIndexSpecialDay ,DateTime activationDate, out int index, out int specialDayindex)
        {
            foreach (var day in Days)
            {
                // Days before activation, or any day when there are no seasons, get no template.
                // The special-day cursor still steps past a match, so it stays aligned for later
                // days.
                if (day.Date < activationDate||seasonsModels.Count==0)
                {
                    day.CurrentTemplate = null;
                    if (startIndexSpecialDay < specialDaysModels.Count() && ((GXDateTime)CorrectDate(specialDaysModels[startIndexSpecialDay].DatePicker.GetGuruxDate(), day.Date.Year, day.Date.Month, day.Date.Day)).Value.Equals(new DateTimeOffset(day.Date.Date)))
                    {
                        startIndexSpecialDay++;
                    }
                    continue;
                }
                // Once the cursor is past the first season, that season's start is resolved one
                // period back through CorrectDate.
                bool isOldSeason = startIndex != 0 ;
                // Moves to the next season only when its start has been reached, and by at most
                // one step per day.
                if (day.Date >= (DateTime)CorrectDate(seasonsModels[startIndex].DatePicker.GetGuruxDate(), day.Date.Year, day.Date.Month, day.Date.Day, false) && startIndex < (seasonsModels.Count - 1))
                {
                    SeasonModel season1 = seasonsModels[startIndex+1];
                    GXDateTime nextSeasonStart = CorrectDate(season1.DatePicker.GetGuruxDate(), day.Date.Year, day.Date.Month, day.Date.Day, false);
                    if (day.Date >= nextSeasonStart.Value.Date)
                    {
                        isOldSeason = false;
                        startIndex += 1;
                    }
                }
                SeasonModel season =  seasonsModels[startIndex];
                GXDateTime dayCreate = CorrectDate(season.DatePicker.GetGuruxDate(), day.Date.Year, day.Date.Month, day.Date.Day, isOldSeason);

                if (day.Date >= (DateTime)dayCreate)
                {
                    // The week profile is chosen by the season's SelectedWeek, and the weekday's
                    // Monday-first index then picks the day template.
                    WeekModel week = weekModels.SingleOrDefault(value => value.Index.Equals(season.SelectedWeek));
                    DayInWeekModel weekDay = week.DayModels[GetDayOfWeek(day.Date)];
                    day.CurrentTemplate = daysModels.Single(value=>value.DayModel.Index.Equals(weekDay.IntIndex));

                }
                else {
                    day.CurrentTemplate = null;
                }
                // All special days have been consumed, so the weekly template stands.
                if (startIndexSpecialDay > (specialDaysModels.Count() - 1))
                {
                    continue;
                }
                var dayModel = specialDaysModels[startIndexSpecialDay];
                // Only the entry at the cursor is compared with the current day.
                if (((GXDateTime)CorrectDate(dayModel.DatePicker.GetGuruxDate(), day.Date.Year, day.Date.Month, day.Date.Day)).Value.Equals(new DateTimeOffset(day.Date.Date)))
                {
                    startIndexSpecialDay++;
                    // A matching special day replaces the weekly template set above.
                    day.CurrentTemplate = daysModels.Single(value => value.DayModel.Index.ToString().Equals(dayModel.SelectedDayIndex));
                }
            }
            // Cursors returned to the caller so the next month starts where this one stopped.
            index = startIndex;
            specialDayindex = startIndexSpecialDay;

        }

        /// <summary>
        /// Fills skipped fields from the given day. For example, March 8 stored with the year
        /// skipped becomes March 8 of the current year.
        /// </summary>
        GXDate CorrectDate(GXDate date, int year, int month, int day)
        {
            GXDate newDate = new GXDate(date.Skip.HasFlag(DateTimeSkips.Year) ? year : date.Value.Year, date.Skip.HasFlag(DateTimeSkips.Month) ?
                month : date.Value.Month, date.Skip.HasFlag(DateTimeSkips.Day) ? day : date.Value.Day);
            newDate.Skip = date.Skip;
            return newDate;
        }

        /// <summary>
        /// With isOldSeason, the year drops by one and the month by one unless it is January.
        /// Skipped fields then take these values. The day is clamped to the month's length, so 31
        /// in April becomes 30. The time is midnight.
        /// </summary>
        GXDateTime CorrectDate(GXDateTime date, int year, int month, int day, bool isOldSeason)
        {
            if (isOldSeason)
            {
                year -= 1;
                if (month != 1)
                {
                    month -= 1;
                }
            }
            year = date.Skip.HasFlag(DateTimeSkips.Year) ? year : date.Value.Year;
            month = date.Skip.HasFlag(DateTimeSkips.Month) ? month : date.Value.Month;
            day = date.Skip.HasFlag(DateTimeSkips.Day) ? day : date.Value.Day;
            var daysInMonth = DateTime.DaysInMonth(year, month);
            day = day > daysInMonth ? daysInMonth : day;
            GXDateTime newDate = new GXDateTime(year, month, day, 0, 0, 0, 0);
            return newDate;
        }

        /// <summary>
        /// Returns 0 for Monday through 6 for Sunday.
        /// </summary>
        public int GetDayOfWeek(DateTime date)
        {
            return IndexOfDay[date.DayOfWeek];
        }
    }
}
