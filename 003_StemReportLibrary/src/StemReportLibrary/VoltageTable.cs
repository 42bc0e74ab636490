/*
 * Turns voltage-deviation events into a 0/10 step series for charting and counts how long each
 * deviation lasted. The constructor builds the series from the quality and power profiles.
 * CreateTable then walks it once, timing each rise to 10 until the next 0 and tallying the
 * duration into one of three bands. ToTable exposes those bands as string-keyed values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace StemReportLibrary
{
	internal class VoltageTable
	{
		public Dictionary<VoltageTable.VoltagePeriodValue, int> Table
		{
			get;
			set;
		}

		public List<DateModel> Models
		{
			get;
			set;
		}

		public VoltageTable(QualityProfile qualityProfile, PowerProfile power, DateTime startTime, DateTime endTime)
		{
			this.Models = VoltageTable.GetVoltageData(qualityProfile, power, startTime, endTime);
			this.CreateTable(this.Models);
		}

		private static List<DateModel> GetVoltageData(QualityProfile qualityProfile, PowerProfile power, DateTime startTime, DateTime endTime)
		{
			List<DateModel> list = new List<DateModel>
			{
				new DateModel
				{
					DateTime = startTime,
					Value = 0.0
				}
			};

			// Power-off events add a 0 point, closing any open deviation; power-on records pass
			// the filter but add nothing. These records are not windowed here, so the final filter
			// drops those outside the window.
			foreach (var profileRecord in (from unit in power.Records
			where unit.RecordValue == PowerProfile.MeterPowerOnCode || unit.RecordValue == PowerProfile.MeterPowerOffCode
			select unit).ToArray<ProfileRecord>())
			{
				if (profileRecord.RecordValue == PowerProfile.MeterPowerOffCode)
				{
					list.Add(new DateModel
					{
						DateTime = profileRecord.Time,
						Value = 0.0
					});
				}
			}
			// Only records inside the window are taken; each begin becomes a 10 point and each end
			// a 0 point.
			foreach (var profileRecord2 in from unit in qualityProfile.Records
			where unit.Time >= startTime && unit.Time <= endTime
			where unit.RecordValue == QualityProfile.VoltageDeviationBeginCode || unit.RecordValue == QualityProfile.VoltageDeviationEndCode
			select unit)
			{
				int num = (profileRecord2.RecordValue == QualityProfile.VoltageDeviationEndCode) ? 0 : 10;
				list.Add(new DateModel
				{
					DateTime = profileRecord2.Time,
					Value = (double)num
				});
			}
			list.Add(new DateModel
			{
				DateTime = endTime,
				Value = 0.0
			});
			// OrderBy is stable, so points with equal times keep insertion order: start point,
			// power-offs, deviation events, then the end point. If startTime is after endTime
			// nothing survives, and CreateTable's First call throws.
			list = (from val in from DateModel val in list
			where val.DateTime >= startTime && val.DateTime <= endTime
			orderby val.DateTime
			select val
			select val).ToList<DateModel>();
			return list;
		}

		public Dictionary<string, double> ToTable()
		{
			Dictionary<string, double> dictionary = new Dictionary<string, double>();
			foreach (VoltageTable.VoltagePeriodValue voltagePeriodValue in from VoltageTable.VoltagePeriodValue val in Enum.GetValues(typeof(VoltageTable.VoltagePeriodValue))
			select val)
			{
				// The D format writes the enum's number, e.g. L2H becomes "[V2]". CreateTable
				// seeds every band with zero, so the else branch is reached only if Table was
				// replaced through its setter.
				string key = string.Format("[V{0:D}]", voltagePeriodValue);
				if (this.Table.ContainsKey(voltagePeriodValue))
				{
					dictionary.Add(key, (double)this.Table[voltagePeriodValue]);
				}
				else
				{
					dictionary.Add(key, 0.0);
				}
			}
			return dictionary;
		}

		private void CreateTable(List<DateModel> data)
		{
			var periodValues = new Dictionary<VoltageTable.VoltagePeriodValue, int>();

			(from VoltageTable.VoltagePeriodValue val in Enum.GetValues(typeof(VoltageTable.VoltagePeriodValue))
			select val).ToList<VoltageTable.VoltagePeriodValue>().ForEach(delegate(VoltageTable.VoltagePeriodValue val)
			{
				periodValues.Add(val, 0);
			});
			bool flag = false;
			DateTime dateTime = data.First<DateModel>().DateTime;
			// A later positive point restarts the timer, so two begins without an end are timed
			// from the second one. Example: 10 at 10:00 and 0 at 10:30 gives 30 minutes, counted
			// as L2H.
			foreach (DateModel dateModel in data)
			{
				if (dateModel.Value > 0.0)
				{
					flag = true;
					dateTime = dateModel.DateTime;
				}
				else if (flag)
				{
					flag = false;
					VoltageTable.VoltagePeriodValue? periodValue = this.GetPeriodValue((dateModel.DateTime - dateTime).TotalMinutes);
					// Durations of one minute or less, or over 1440 minutes, fall in no band and
					// are not counted.
					if (periodValue.HasValue)
					{
						periodValues[periodValue.Value]++;
					}
				}
			}
			this.Table = periodValues;
		}

		private VoltageTable.VoltagePeriodValue? GetPeriodValue(double period)
		{
			if (period > 1.0 && period <= 10.0)
			{
				return new VoltageTable.VoltagePeriodValue?(VoltageTable.VoltagePeriodValue.L10);
			}
			if (period > 10.0 && period <= 120.0)
			{
				return new VoltageTable.VoltagePeriodValue?(VoltageTable.VoltagePeriodValue.L2H);
			}
			if (period > 120.0 && period <= 1440.0)
			{
				return new VoltageTable.VoltagePeriodValue?(VoltageTable.VoltagePeriodValue.L24H);
			}
			return null;
		}

		public enum VoltagePeriodValue
		{
			L10 = 1,
			L2H,
			L24H
		}
	}
}
