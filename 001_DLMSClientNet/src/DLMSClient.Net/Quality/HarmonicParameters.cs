/*
 * Holds per-phase harmonic values and looks up two limits for the harmonic named by Number, one
 * from allK100 and one from allK95. Number is used as a string key, and the empty string is a key
 * with its own entry. A null Number is replaced by that empty key before the lookup, so the two
 * methods return 12 and 8 in that case.
 */
using System.Collections.Generic;

namespace DLMSClient.Net.Quality
{
    public class HarmonicParameters
    {
        public HarmonicPhaseParameter PhaseA { get; set; } = new HarmonicPhaseParameter();
        public HarmonicPhaseParameter PhaseB { get; set; } = new HarmonicPhaseParameter();
        public HarmonicPhaseParameter PhaseC { get; set; } = new HarmonicPhaseParameter();

        public string Number { get; set; }

        /// <summary>
        /// A null Number is written back as the empty string, so this call changes the object's
        /// state. A Number outside the empty key and "2" to "40", such as "1" or "41", throws
        /// KeyNotFoundException.
        /// </summary>
        public double Thereshold100()
        {
            if (this.Number == null)
                this.Number = "";

            return allK100[this.Number];
        }

        public double Thereshold95()
        {
            if (this.Number == null)
                this.Number = "";

            return allK95[this.Number];
        }

        /// <summary>
        /// Every entry here is 1.5 times the allK95 entry under the same key. For example, harmonic
        /// "5" has 9 here and 6 there.
        /// </summary>
        private static readonly Dictionary<string, double> allK100 = new Dictionary<string, double>()
        {
            { "", 12 }, { "2", 3 }, { "3", 7.5 }, { "4", 1.5 }, { "5", 9 }, { "6", 0.75 }, { "7", 7.5 }, { "8", 0.75 },
            { "9", 2.25 }, { "10", 0.75 }, { "11", 5.25 }, { "12", 0.3 }, { "13", 4.5 }, { "14", 0.3 }, { "15", 0.45 },
            { "16", 0.3 }, { "17", 3 }, { "18", 0.3 }, { "19", 2.25 }, { "20", 0.3 }, { "21", 0.3 }, { "22", 0.3 },
            { "23", 2.25 }, { "24", 0.3 }, { "25", 2.25 }, { "26", 0.3 }, { "27", 0.3 }, { "28", 0.3 }, { "29", 2.25 },
            { "30", 0.3 }, { "31", 2.25 }, { "32", 0.3 }, { "33", 0.3 }, { "34", 0.3 }, { "35", 2.25 }, { "36", 0.3 },
            { "37", 2.25 }, { "38", 0.3 }, { "39", 0.3 }, { "40", 0.3 }
        };

        private static readonly Dictionary<string, double> allK95 = new Dictionary<string, double>()
        {
            { "", 8 }, { "2", 2 }, { "3", 5 }, { "4", 1 }, { "5", 6 }, { "6", 0.5 }, { "7", 5 }, { "8", 0.5 },
            { "9", 1.5 }, { "10", 0.5 }, { "11", 3.5 }, { "12", 0.2 }, { "13", 3 }, { "14", 0.2 }, { "15", 0.3 },
            { "16", 0.2 }, { "17", 2 }, { "18", 0.2 }, { "19", 1.5 }, { "20", 0.2 }, { "21", 0.2 }, { "22", 0.2 },
            { "23", 1.5 }, { "24", 0.2 }, { "25", 1.5 }, { "26", 0.2 }, { "27", 0.2 }, { "28", 0.2 }, { "29", 1.5 },
            { "30", 0.2 }, { "31", 1.5 }, { "32", 0.2 }, { "33", 0.2 }, { "34", 0.2 }, { "35", 1.5 }, { "36", 0.2 },
            { "37", 1.5 }, { "38", 0.2 }, { "39", 0.2 }, { "40", 0.2 }
        };
    }

    /// <summary>
    /// HarmonicParameters never fills these from its tables, so they stay zero until assigned.
    /// </summary>
    public class HarmonicPhaseParameter
    {
        public double TOne { get; set; }
        public double TTwo { get; set; }

        public double K100 { get; set; }
        public double K95 { get; set; }
    }
}
