/*
 * Response carrying an array of PQP profile records.
 */
using DLMSClient.Net.MeterVariants;
using StemReportLibrary;

namespace DLMSClient.Net.Quality
{
    public class PqpResponse : Response
    {
        public PqpProfileRecord[] Value { get; set; }
    }
}
