/*
 * Holds summary measurements for one day or one week ending at EndDate, and checks each group of
 * values against fixed limits. Each check returns true only when every value in its group is
 * within bounds. The harmonic checks dereference Harmonics and SummaryHarmonic, so callers rely on
 * Validate having passed first; otherwise a null array throws NullReferenceException.
 */
namespace StemReportLibrary
{
    using System;
    using System.Linq;

    public class MaceProfile
    {
        /// <summary>
        /// FlickerIsOk requires each of GreatestKdfA, GreatestKdfB and GreatestKdfC to be at most
        /// this value.
        /// </summary>
        private static readonly double _flickerThereshold = 1.38;

        public DateTime EndDate { get; set; }

        public MaceProfilePeriod MaceProfilePeriod { get; set; }

        public double GreatestPonA { get; set; }

        public double GreatestPonB { get; set; }

        public double GreatestPonC { get; set; }

        public double TtwoPonA { get; set; }

        public double TtwoPonB { get; set; }

        public double TtwoPonC { get; set; }

        public double GreatestOonA { get; set; }

        public double GreatestOonB { get; set; }

        public double GreatestOonC { get; set; }

        public double TtwoOonA { get; set; }

        public double TtwoOonB { get; set; }

        public double TtwoOonC { get; set; }

        public double TopK2u { get; set; }

        public double GreatestK2u { get; set; }

        public double TOneK2u { get; set; }

        public double TtwoK2u { get; set; }

        public double TopK0u { get; set; }

        public double GreatestK0u { get; set; }

        public double TOneK0u { get; set; }

        public double TtwoK0u { get; set; }

        public double TopDf { get; set; }

        public double GreatestDf { get; set; }

        public double DownDf { get; set; }

        public double LowestDf { get; set; }

        public double TOneDf { get; set; }

        public double TtwoDf { get; set; }

        public double GreatestKdfA { get; set; }

        public double GreatestKdfB { get; set; }

        public double GreatestKdfC { get; set; }

        public HarmonicParameters[] Harmonics { get; set; }

        public HarmonicParameters SummaryHarmonic { get; set; }

        internal DateTime StartTime
        {
            get
            {
                // Week counts back 7 days from EndDate; any other period value counts back 1 day.
                return this.MaceProfilePeriod == MaceProfilePeriod.Week
                           ? this.EndDate.AddDays(-7)
                           : this.EndDate.AddDays(-1);
            }
        }

        internal bool VoltageIsOk()
        {
            // A single value above 10.0 in any of the six makes the whole check fail.
            return new[] { this.GreatestOonA, this.GreatestOonB, this.GreatestOonC, this.GreatestPonA, this.GreatestPonB, this.GreatestPonC }.All(voltage => voltage <= 10.0);
        }

        internal bool FlickerIsOk()
        {
            return new[] { this.GreatestKdfA, this.GreatestKdfB, this.GreatestKdfC }.All(flicker => flicker <= _flickerThereshold);
        }

        internal bool K2uIsOk()
        {
            // Both limits must hold: GreatestK2u of 3.5 with TopK2u of 2.1 fails.
            return this.GreatestK2u <= 4.0 && this.TopK2u <= 2.0;
        }

        internal bool K0uIsOk()
        {
            return this.GreatestK0u <= 4.0 && this.TopK0u <= 2.0;
        }

        internal bool FreqIsOk()
        {
            // The bounds are symmetric around zero: TopDf and DownDf must stay within ±0.2, and
            // GreatestDf and LowestDf within ±0.4.
            return this.TopDf <= 0.2 && this.DownDf >= -0.2 && this.GreatestDf <= 0.4 && this.LowestDf >= -0.4;
        }

        internal bool IsHarmonicOk()
        {
            // The non-short-circuit & calls IsOk on every harmonic; an empty array would return
            // true.
            return Harmonics.Aggregate(true, (current, harmonic) => current & harmonic.IsOk());
        }

        internal bool IsSummaryHarmonicOk()
        {
            return SummaryHarmonic.IsOkAsSummary();
        }

        internal void Validate()
        {
            // Exactly 39 harmonic entries plus a summary harmonic are required; anything else
            // throws.
            if (this.Harmonics == null || this.Harmonics.Length != 39 || this.SummaryHarmonic == null)
            {
                throw new IncorrectHarmonicsException();
            }
        }
    }
}
