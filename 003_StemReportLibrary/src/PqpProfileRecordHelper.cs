/*
 * Scales power-quality profile records by current and voltage transformation ratios, and turns
 * records into date/value series, with one extractor per numeric field. ApplyTransformation
 * returns new records built from copies, so the caller still has the unscaled profile and can pass
 * either one to the extractors. Each extractor pairs a record's Date with one field and runs
 * lazily, so its values match the records as they are when enumerated. The first and last dates
 * follow array order, not the earliest or latest timestamp, and are null for an empty array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace StemReportLibrary
{
    /// <summary>
    /// All members are extension methods on PqpProfileRecord arrays. A null array makes the LINQ
    /// calls throw ArgumentNullException, and a null element throws inside the lambdas.
    /// </summary>
    internal static class PqpProfileRecordHelper
    {
        /// <summary>
        /// Перерасчет профиля показаний с учетом трансформации 
        /// </summary>
        internal static PqpProfileRecord[] ApplyTransformation(this PqpProfileRecord[] pqp, uint amperageTransformationRatio, uint voltageTransformationRatio)
        {
            // ToArray runs the projection at once, so the result is a separate array of new
            // records and the input array and its elements are not changed.
            return pqp.Select(pqpUnit =>
            {
                // MemberwiseClone copies every field, and every field here is a double or a
                // DateTime. Later changes to the copy therefore never reach the caller's record.
                var clone = (PqpProfileRecord)pqpUnit.Clone();
                // Voltages are multiplied by the voltage ratio. For example, with a ratio of 100,
                // a VoltageA of 2.2 becomes 220.
                clone.VoltageA *= voltageTransformationRatio;
                clone.VoltageB *= voltageTransformationRatio;
                clone.VoltageC *= voltageTransformationRatio;

                // Deviations are stored in volts, like the voltages, so they scale by the voltage
                // ratio as well.
                clone.NegativeVoltageDeviationA *= voltageTransformationRatio;
                clone.NegativeVoltageDeviationB *= voltageTransformationRatio;
                clone.NegativeVoltageDeviationC *= voltageTransformationRatio;

                clone.PositiveVoltageDeviationA *= voltageTransformationRatio;
                clone.PositiveVoltageDeviationB *= voltageTransformationRatio;
                clone.PositiveVoltageDeviationC *= voltageTransformationRatio;

                clone.InterphaseVoltageAb *= voltageTransformationRatio;
                clone.InterphaseVoltageBc *= voltageTransformationRatio;
                clone.InterphaseVoltageCa *= voltageTransformationRatio;

                // Currents scale by the current ratio only. With a ratio of 40, an AmperageA of
                // 1.5 becomes 60.
                clone.AmperageA *= amperageTransformationRatio;
                clone.AmperageB *= amperageTransformationRatio;
                clone.AmperageC *= amperageTransformationRatio;

                // Power is current times voltage, so it scales by both ratios. The product is
                // computed in uint arithmetic and only then widened to double, so it must fit in
                // uint. With a current ratio of 40 and a voltage ratio of 100, the factor is 4000,
                // and an ActivePowerA of 0.5 becomes 2000.
                clone.ActivePowerA *= amperageTransformationRatio * voltageTransformationRatio;
                clone.ActivePowerB *= amperageTransformationRatio * voltageTransformationRatio;
                clone.ActivePowerC *= amperageTransformationRatio * voltageTransformationRatio;
                clone.ReactivePowerA *= amperageTransformationRatio * voltageTransformationRatio;
                clone.ReactivePowerB *= amperageTransformationRatio * voltageTransformationRatio;
                clone.ReactivePowerC *= amperageTransformationRatio * voltageTransformationRatio;
                clone.FullPowerA *= amperageTransformationRatio * voltageTransformationRatio;
                clone.FullPowerB *= amperageTransformationRatio * voltageTransformationRatio;
                clone.FullPowerC *= amperageTransformationRatio * voltageTransformationRatio;
                // The two unbalance coefficients and Date are copied unchanged, because only
                // voltage, current and power fields are rescaled.
                return clone;
            }).ToArray();
        }

        /// <summary>
        /// Like every extractor below, this returns a deferred Select. Enumerating it twice builds
        /// new DateModel objects each time, and it yields one pair per record in array order.
        /// </summary>
        internal static IEnumerable<DateModel> GetVoltageAData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.VoltageA
            });
        }

        internal static IEnumerable<DateModel> GetVoltageBData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.VoltageB
            });
        }


        internal static IEnumerable<DateModel> GetVoltageCData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.VoltageC
            });
        }

        internal static IEnumerable<DateModel> GetAmperageAData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.AmperageA
            });
        }


        internal static IEnumerable<DateModel> GetAmperageBData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.AmperageB
            });
        }

        internal static IEnumerable<DateModel> GetAmperageCData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.AmperageC
            });
        }

        internal static IEnumerable<DateModel> GetActivePowerAData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.ActivePowerA
            });
        }

        internal static IEnumerable<DateModel> GetActivePowerBData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.ActivePowerB
            });
        }

        internal static IEnumerable<DateModel> GetActivePowerCData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.ActivePowerC
            });
        }

        internal static IEnumerable<DateModel> GetReactivePowerAData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.ReactivePowerA
            });
        }


        internal static IEnumerable<DateModel> GetReactivePowerBData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.ReactivePowerB
            });
        }


        internal static IEnumerable<DateModel> GetReactivePowerCData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.ReactivePowerC
            });
        }

        /// <summary>
        /// The summary-power series reads the full-power fields FullPowerA to FullPowerC.
        /// </summary>
        internal static IEnumerable<DateModel> GetSummaryPowerAData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.FullPowerA
            });
        }


        internal static IEnumerable<DateModel> GetSummaryPowerBData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.FullPowerB
            });
        }


        internal static IEnumerable<DateModel> GetSummaryPowerCData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.FullPowerC
            });
        }

        internal static IEnumerable<DateModel> GetPositiveDeviationVoltageAData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.PositiveVoltageDeviationA
            });
        }

        internal static IEnumerable<DateModel> GetPositiveDeviationVoltageBData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.PositiveVoltageDeviationB
            });
        }

        internal static IEnumerable<DateModel> GetPositiveDeviationVoltageCData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.PositiveVoltageDeviationC
            });
        }

        internal static IEnumerable<DateModel> GetNegativeDeviationVoltageAData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.NegativeVoltageDeviationA
            });
        }

        internal static IEnumerable<DateModel> GetNegativeDeviationVoltageBData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.NegativeVoltageDeviationB
            });
        }

        internal static IEnumerable<DateModel> GetNegativeDeviationVoltageCData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.NegativeVoltageDeviationC
            });
        }

        internal static IEnumerable<DateModel> GetInterphaseVoltageAbData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.InterphaseVoltageAb
            });
        }

        internal static IEnumerable<DateModel> GetInterphaseVoltageBcData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.InterphaseVoltageBc
            });
        }

        internal static IEnumerable<DateModel> GetInterphaseVoltageCaData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.InterphaseVoltageCa
            });
        }

        /// <summary>
        /// ApplyTransformation never changes the coefficients, so these series are the same for
        /// scaled and unscaled profiles.
        /// </summary>
        internal static IEnumerable<DateModel> GetZeroVoltageUnbalanceCoefficientData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.ZeroVoltageUnbalanceCoefficient
            });
        }

        internal static IEnumerable<DateModel> GetReverseVoltageUnbalanceCoefficientData(this PqpProfileRecord[] pqp)
        {
            return pqp.Select(model => new DateModel
            {
                DateTime = model.Date,
                Value = model.ReverseVoltageUnbalanceCoefficient
            });
        }

        /// <summary>
        /// Returns the Date of element zero, not the minimum date. The result is null when the
        /// array is empty, and also when that element is null.
        /// </summary>
        internal static DateTime? GetFirstDate(this PqpProfileRecord[] pqp)
        {
            var date = pqp.FirstOrDefault();

            return date?.Date;
        }

        /// <summary>
        /// Takes the Date of the final element by position, so it is the latest time only if the
        /// records are in time order. An empty array gives null.
        /// </summary>
        internal static DateTime? GetLastDate(this PqpProfileRecord[] pqp)
        {
            var date = pqp.LastOrDefault();
            return date?.Date;
        }
    }
}
