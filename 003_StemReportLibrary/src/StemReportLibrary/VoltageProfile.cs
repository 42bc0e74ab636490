/*
 * Holds voltage profile records and builds copies whose record voltages are multiplied by a
 * transformation factor, with the other fields copied unchanged; Validate throws when the record
 * array is null.
 */
using System.Linq;
using System.Runtime.CompilerServices;

namespace StemReportLibrary
{
	public class VoltageProfile
	{
		/// <summary>
		/// Starts as an empty array, so a new profile passes Validate until null is assigned.
		/// </summary>
		public VoltageProfileRecord[] Records
		{
			get;
			set;
		} = new VoltageProfileRecord[0];

		internal VoltageProfile CopyWithVoltageTransform(uint voltageTransformation)
		{
			return new VoltageProfile
			{
				Records = this.Records.Select((VoltageProfileRecord voltageUnit) => new VoltageProfileRecord
				{
					AnyPhaseVoltage = voltageUnit.AnyPhaseVoltage * voltageTransformation,
					Length = voltageUnit.Length,
					DepthInPercent = voltageUnit.DepthInPercent,
					RecordValue = voltageUnit.RecordValue,
					Time = voltageUnit.Time
				}).ToArray<VoltageProfileRecord>()
			};
		}

		internal void Validate()
		{
			if (this.Records == null)
			{
				throw new IncorrectVoltageProfileException();
			}
		}
	}
}
