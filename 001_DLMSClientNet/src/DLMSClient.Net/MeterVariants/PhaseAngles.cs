/*
 * Holds the three per-phase angle values as plain settable numbers.
 */
namespace DLMSClient.Net.MeterVariants
{
    public class PhaseAngles
    {
        public double IaUa { get; set; }
        public double IbUb { get; set; }
        public double IcUc { get; set; }
    }
}
