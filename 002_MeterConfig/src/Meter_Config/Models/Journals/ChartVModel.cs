using System;
using System.Collections.Generic;

namespace Meter_Config.Models.Journals.Shared
{
    public class ChartVModel
    {
        public DateTime Date { get; set; }

        public double Row { get; set; }

        public string Description { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// Точка события и разрыв линии после неё
        /// </summary>
        public static IEnumerable<ChartVModel> GetModelForEvent(DateTime time, string description, int row)
        {
            yield return new ChartVModel { Date = time, Description = description, Row = row };
            yield return new ChartVModel { Date = time, Row = double.NaN };
        }

        /// <summary>
        /// Отрезок от начала до конца события и разрыв линии после него
        /// </summary>
        public static IEnumerable<ChartVModel> GetModelForEvent(DateTime start, DateTime end, string startDescription, string endDescription, int row)
        {
            yield return new ChartVModel { Date = start, Description = startDescription, Row = row };
            yield return new ChartVModel { Date = end, Description = endDescription, Row = row };
            yield return new ChartVModel { Date = end, Row = double.NaN };
        }
    }
}
