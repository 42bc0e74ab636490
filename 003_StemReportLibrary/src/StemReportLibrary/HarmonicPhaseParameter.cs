/*
 * Four numeric values describing a single harmonic for one phase.
 */
namespace StemReportLibrary
{
    public class HarmonicPhaseParameter
    {
        public double TOne { get; set; }

        public double TTwo { get; set; }

        public double K100 { get; set; }

        public double K95 { get; set; }
    }
}
