/*
 * Response listing MACE periods, with the meter's serial, type and transformation ratios as
 * numbers.
 */
using DLMSClient.Net.MeterVariants;

namespace DLMSClient.Net.Quality
{
    public class ReportBaseResponse : Response
    {
        public uint Serial { get; set; }
    
        public uint MeterType { get; set; }

        public MaceIndex[] Value { get; set; }

        public uint AmperageTransformation { get; set; }

        public uint VoltageTransformation { get; set; }
    }
}
