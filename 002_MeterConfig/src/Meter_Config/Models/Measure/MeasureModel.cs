/*
 * Plain record of one measured value and the time it was taken.
 */
using System;

namespace Meter_Config.Models.Measure
{
    public class MeasureModel
    {
        public DateTime DateTime { get; set; }
        public double Value { get; set; }
        public MeasureModel()
        {

        }
    }
}
