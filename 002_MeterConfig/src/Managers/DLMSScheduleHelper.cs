/*
 * Turns the tariff editor's day, week, season and special-day collections into one DLMSSchedule,
 * together with the activation date and an apply-now flag. Each collection is converted in its own
 * loop into the matching Gurux profile type. The resulting lists are assigned to the schedule in
 * the order days, weeks, seasons, special days. Weeks point to days through each day's IntIndex,
 * and seasons point to weeks through SelectedWeek, so the caller must supply collections whose
 * identifiers line up.
 */
using DLMSClient.Net;
using Gurux.DLMS;
using Gurux.DLMS.Objects;
using Meter_Config.Models.Tariff.TariffModels;
using Meter_Config.ViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace Meter_Config.Managers
{
    public static class DLMSScheduleHelper
    {
        public static DLMSSchedule CreateSchedule(ObservableCollection<DayUIModel> days,
            ObservableCollection<WeekModel> weeks,
            ObservableCollection<SeasonModel> seasons,
            ObservableCollection<SpecialDay> specialDays,
            System.DateTime activationDate,
            bool applyNow) {
            DLMSSchedule schedule = new DLMSSchedule
            {
                ActivateNow = applyNow,
                ActivationDate = activationDate
            };

            List<GXDLMSDayProfile> dayProfiles = new List<GXDLMSDayProfile>();
            foreach (var day in days)
            {
                List<GXDLMSDayProfileAction> actions = new List<GXDLMSDayProfileAction>();
                // A full-day profile gets a single action at midnight. Its tariff comes from the
                // first switch mark flagged IsFullDay; if no mark carries that flag, First throws
                // InvalidOperationException.
                if (day.DayModel.IsFullDayActive)
                {
                    actions.Add(new GXDLMSDayProfileAction(new GXTime(0, 0, 0, 0),
                        "0.0.10.0.100.255",
                        (ushort)day.DayModel.SwitchMarks.Where(value => value.IsFullDay).First().Tariff));
                }
                else
                {
                    // Otherwise every switch mark becomes an action at its own time, in the
                    // collection's order. Each action uses the same script logical name and passes
                    // the tariff number as the script selector.
                    foreach (var switchMark in day.DayModel.SwitchMarks)
                        actions.Add(new GXDLMSDayProfileAction(new GXTime(switchMark.Time),
                        "0.0.10.0.100.255",
                        (ushort)switchMark.Tariff));
                }
                dayProfiles.Add(new GXDLMSDayProfile(day.DayModel.Index, actions.ToArray()));
            }

            schedule.DayProfiles = dayProfiles;

            List<GXDLMSWeekProfile> weekProfiles = new List<GXDLMSWeekProfile>();
            foreach (var week in weeks)
            {
                // The week profile is named by the week's index and takes exactly seven day
                // identifiers, so DayModels must hold at least seven entries, in the order the
                // constructor lists the days.
                weekProfiles.Add(new GXDLMSWeekProfile(week.Index.ToString(),
                    week.DayModels[0].IntIndex,
                    week.DayModels[1].IntIndex,
                    week.DayModels[2].IntIndex,
                    week.DayModels[3].IntIndex,
                    week.DayModels[4].IntIndex,
                    week.DayModels[5].IntIndex,
                    week.DayModels[6].IntIndex));
            }

            schedule.WeekProfiles = weekProfiles;

            List<GXDLMSSeasonProfile> seasonProfiles = new List<GXDLMSSeasonProfile>();
            foreach (var season in seasons)
            {
                var starttime = season.DatePicker.GetGuruxDateTime();
                seasonProfiles.Add(new GXDLMSSeasonProfile(season.Index.ToString(),
                    starttime, season.SelectedWeek));
            }

            schedule.SeasonProfiles = seasonProfiles;

            List<GXDLMSSpecialDay> specialDaysList = new List<GXDLMSSpecialDay>();
            foreach (var specialDay in specialDays)
            {
                // Special days are numbered from one by their position in the collection, so the
                // third entry gets Index 3. IndexOf finds the first equal entry, so an entry
                // repeated in the collection gets the number of its first occurrence.
                specialDaysList.Add(new GXDLMSSpecialDay()
                {
                    Date = specialDay.DatePicker.GetGuruxDate(),
                    DayId = (byte)specialDay.GetIntIndex(),
                    Index = (ushort)(specialDays.IndexOf(specialDay) + 1)
                }) ;
            }

            schedule.SpecialDays = specialDaysList;


            return schedule;
        }
    }
}
