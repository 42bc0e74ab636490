/*
 * Gathers the inputs for a quality report: meter identity, three journal profiles, PQP records and
 * transformation ratios.
 */
using DLMSClient.Net.DlmsEventsProfiles;
using StemReportLibrary;

namespace DLMSClient.Net.Quality
{
    public class QualityReportSourceData
    {
        public string Serial { get; set; }
        
        public string MeterType {get;set;}

        public BaseJournalProfile Voltage { get; set; }

        public BaseJournalProfile Quality { get; set; }

        public BaseJournalProfile Power { get; set; }

        public PqpProfileRecord[] Pqp { get; set; }

        public uint AmperageTransform { get; set; }

        public uint VoltageTransform { get; set; }

        /// <summary>
        /// Defaults to an empty array, so Profiles is not null unless it is set to null explicitly.
        /// </summary>
        public MaceProfile[] Profiles { get; set; } = new MaceProfile[0];
    }
}
