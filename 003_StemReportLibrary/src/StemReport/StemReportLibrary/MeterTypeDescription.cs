/*
 * Plain data holder pairing a title with a meter type code and voltage.
 */
namespace StemReportLibrary
{
    class MeterTypeDescription
    {
        public string Title { get; set; }
        public uint MeterType { get; set; }
        public double Voltage { get; set; }
    }
}
