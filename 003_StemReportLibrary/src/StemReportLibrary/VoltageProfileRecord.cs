/*
 * Describes one timestamped voltage record and turns its percentage depth into an absolute voltage
 * below or above a given base.
 */
using System;

namespace StemReportLibrary
{
	public class VoltageProfileRecord
	{
		public DateTime Time
		{
			get;
			set;
		}

		public byte RecordValue
		{
			get;
			set;
		}

		public uint Length
		{
			get;
			set;
		}

		public double DepthInPercent
		{
			get;
			set;
		}

		public uint AnyPhaseVoltage
		{
			get;
			set;
		}

		public double AbsoluteDepth(double baseVoltage)
		{
			// Example: base 230 with depth 10 gives 230 - 23 = 207.
			return baseVoltage - baseVoltage * this.DepthInPercent / 100.0;
		}

		public double AbsoluteValueOverstrain(double baseVoltage)
		{
			return baseVoltage + baseVoltage * this.DepthInPercent / 100.0;
		}
	}
}
