/*
 * Response carrying a single MaceProfile as its payload.
 */
using DLMSClient.Net.MeterVariants;
using StemReportLibrary;

namespace DLMSClient.Net.Quality
{
    public class MaceProfileResponse : Response
    {
        public MaceProfile Value { get; set; }
    }
}
