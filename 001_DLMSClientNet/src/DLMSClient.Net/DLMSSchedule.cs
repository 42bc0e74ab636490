using System;
using System.Collections.Generic;
using Gurux.DLMS.Objects;

namespace DLMSClient.Net
{
    /// <summary>
    /// Тарифное расписание (календарь активности и таблица особых дней)
    /// </summary>
    public class DLMSSchedule
    {
        public bool ActivateNow { get; set; }
        public DateTime ActivationDate { get; set; }
        public List<GXDLMSSeasonProfile> SeasonProfiles { get; set; }
        public List<GXDLMSWeekProfile> WeekProfiles { get; set; }
        public List<GXDLMSDayProfile> DayProfiles { get; set; }
        public List<GXDLMSSpecialDay> SpecialDays { get; set; }
    }
}
