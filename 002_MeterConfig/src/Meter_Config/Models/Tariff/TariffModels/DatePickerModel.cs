using Gurux.DLMS;
using Gurux.DLMS.Enums;
using System;

namespace Meter_Config.Models.Tariff.TariffModels
{
    /// <summary>
    /// Дата начала сезона или особого дня, с повтором каждый год или без
    /// </summary>
    public class DatePickerModel
    {
        public DatePickerModel(GXDateTime date = null)
        {
            if (date == null) return;
            IsEveryYear = date.Skip.HasFlag(DateTimeSkips.Year);
            Date = new DateTime(IsEveryYear ? DateTime.Now.Year : date.Value.Year, date.Value.Month, date.Value.Day);
        }

        public DateTime Date { get; set; } = DateTime.Now.Date;

        public bool IsEveryYear { get; set; } = true;

        public GXDateTime GetGuruxDateTime()
        {
            var result = new GXDateTime(Date.Date);
            if (IsEveryYear) result.Skip |= DateTimeSkips.Year;
            return result;
        }

        public GXDate GetGuruxDate()
        {
            var result = new GXDate(Date.Date);
            if (IsEveryYear) result.Skip |= DateTimeSkips.Year;
            return result;
        }
    }
}
