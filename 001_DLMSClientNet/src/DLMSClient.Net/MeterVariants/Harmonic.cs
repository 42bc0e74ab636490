/*
 * Holds one harmonic's number and its value on three phases.
 */
namespace DLMSClient.Net.MeterVariants
{
	public class Harmonic
	{
		public int Number { get; set; }

		public double PhaseA { get; set; }

		public double PhaseB { get; set; }

		public double PhaseC { get; set; }
	}
}
