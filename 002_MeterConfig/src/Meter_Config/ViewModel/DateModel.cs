/*
 * Represents one chart point, made of a timestamp and a value.
 */
using System;

namespace Meter_Config.ViewModel
{
    public class DateModel
    {
        public DateTime DateTime { get; set; }
        public double Value { get; set; }

        public static LiveCharts.Configurations.CartesianMapper<DateModel> GetMapper()
        {
            return LiveCharts.Configurations.Mappers.Xy<DateModel>()
                .X(dayModel => dayModel.DateTime.Ticks / (double)TimeSpan.FromHours(1).Ticks)
                .Y(dayModel => dayModel.Value);
        }
    }
}
