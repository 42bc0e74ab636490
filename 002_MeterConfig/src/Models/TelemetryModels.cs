/*
 * Keeps telemetry samples, both raw and scaled by transformer coefficients, and lays either set
 * out as a DataTable for display. Update must run after Units or TransformCoefficent change, since
 * GetUnits and GetTable with the flag set only read the UnitsWithTransform list it produces.
 * GetTable builds rows from the header list plus each sample's strings and then transposes them.
 */
using DLMSClient.Net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static DLMSClient.Net.MeterVariants.BaseMeter;

namespace Meter_Config.Managers
{
    public class TelemertryModels
    {
        public List<TelemetryItem> Units { get; set; } = new List<TelemetryItem>();
        public List<TelemetryItem> UnitsWithTransform { get; set; } = new List<TelemetryItem>();
        public ViewModel.TransformCoefficentModel TransformCoefficent { get; set; }
        /// <summary>
        /// Eleven captions: time, three phase currents, three phase voltages, active, reactive and
        /// apparent power, and power factor.
        /// </summary>
        public static List<string> GetHeaders()
        {
            return new List<string>() { "Время",
                "Ток А, А", "Ток B, А", "Ток C, А",
                "Напряжение A, В", "Напряжение B, В", "Напряжение C, В",
                "Активная мощность, кВт", "Реактивная мощность, кВт",
                "Полная мощность, кВт", "Коэффицент мощности"};
        }
        public List<TelemetryItem> GetUnits(bool applyTransformation)
        {
            return applyTransformation?UnitsWithTransform:Units;
        }
        public DataTable GetTable(bool applyTransformation)
        {
            var resultTable = new DataTable();

            List<List<string>> units = new List<List<string>> { GetHeaders() };
            foreach (var item in applyTransformation?UnitsWithTransform:Units)
                units.Add(item.ToListOfString());

            // After transposing, each inner list starts with one header and continues with that
            // field's value from every sample. So unitList[0] supplies the column captions: the
            // time header, then each sample's first value. The later lists become rows. Column
            // names are plain counters because DataTable column names must be unique while
            // captions need not be.
            List<List<string>> unitList = Transpose(units);

            int idx = 0;
            foreach (string columnTitle in unitList[0])
            {
                var column = new DataColumn { DataType = typeof(string), ColumnName = (idx++).ToString(),
                    Caption = columnTitle,
                    ReadOnly = true,
                    Unique = false
                };
                resultTable.Columns.Add(column);
            }

            for (int j = 1; j < unitList.Count; j++)
            {
                var row = resultTable.NewRow();
                row.ItemArray = unitList[j].ToArray();
                resultTable.Rows.Add(row);
            }

            return resultTable;

        }
        /// <summary>
        /// Swaps rows and columns, padding short lists with default(T). Example for strings: [[a,
        /// b, c], [d]] gives [[a, d], [b, null], [c, null]].
        /// </summary>
        public static List<List<T>> Transpose<T>(List<List<T>> lists)
        {
            var longest = lists.Any() ? lists.Max(l => l.Count) : 0;
            List<List<T>> outer = new List<List<T>>(longest);
            for (int i = 0; i < longest; i++)
                outer.Add(new List<T>(lists.Count));
            for (int j = 0; j < lists.Count; j++)
                for (int i = 0; i < longest; i++)
                    outer[i].Add(lists[j].Count > i ? lists[j][i] : default(T));
            return outer;
        }
        public void Update() {
            // Powers are scaled by the product of the current and voltage coefficients, voltages
            // by the voltage coefficient and currents by the current coefficient; power factor and
            // time are copied. Example: coefficients 100 and 60 multiply powers by 6000.
            // TransformCoefficent must be set first or this throws NullReferenceException.
            FractionalNumber voltageAmperageTc = new FractionalNumber((long)(TransformCoefficent.Amperage * TransformCoefficent.Voltage), 0, 6);
            UnitsWithTransform = Units.Select(unit => new TelemetryItem { 
                ActivePower = unit.ActivePower * voltageAmperageTc,
                ReactivePower = unit.ReactivePower * voltageAmperageTc,
                Power = unit.Power * voltageAmperageTc,
                VoltageA = unit.VoltageA * TransformCoefficent.Voltage,
                VoltageB = unit.VoltageB * TransformCoefficent.Voltage,
                VoltageC = unit.VoltageC * TransformCoefficent.Voltage,
                AmperageA = unit.AmperageA * TransformCoefficent.Amperage,
                AmperageB = unit.AmperageB * TransformCoefficent.Amperage,
                AmperageC = unit.AmperageC * TransformCoefficent.Amperage,
                PowerCoefficent = unit.PowerCoefficent,
                TimeStamp = unit.TimeStamp
            }).ToList();
        }
    }
}
