/*
 * Holds one chart point pairing a harmonic number with its value, both fixed at construction.
 */
namespace Meter_Config.ViewModel
{
    public class HarmonicChartUnit
    {
        public int Number { get; }
        public double Value { get; }

        public HarmonicChartUnit(int number, double value)
        {
            Number = number;
            Value = value;
        }
    }
}
