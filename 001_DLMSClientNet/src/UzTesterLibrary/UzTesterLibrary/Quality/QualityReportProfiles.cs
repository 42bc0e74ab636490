/*
 * Groups the voltage, quality and power profiles for a report.
 */
using StemReportLibrary;

namespace DLMSClient.Net.Quality
{
    public class QualityReportProfiles
    {
        public VoltageProfile Voltage { get; set; }

        public QualityProfile Quality { get; set; }

        public PowerProfile Power { get; set; }
    }
}
