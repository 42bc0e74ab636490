/*
 * Holds meter data models: per-tariff energy values, threshold settings, and a yearly archive
 * profile that it turns into a string grid. YearProfile fills the inherited Units, Title and
 * MeterInfo from defaults, from given lists or from a CSV archive. GetCells then lays the units
 * out as table columns.
 */
using System.Linq;
using Gurux.DLMS;
using Gurux.DLMS.Enums;
using Newtonsoft.Json;

namespace DLMSClient.Net.MeterVariants
{
    public class Tan
    {
        public double? A { get; set; }
        public double? B { get; set; }
        public double? C { get; set; }
        public double? Summ { get; set; }

        public Tan() { }
    }

    /// <summary>
    /// OptOut makes Newtonsoft.Json serialize every public member unless it is marked to be
    /// ignored.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class TariffEnergy
    {
        public TariffEnergy(int tariff) { Tariff = tariff; }
        public TariffEnergy() { }

        public int Tariff { get; set; }

        public FractionalNumber ActiveExport { get; set; }
        public FractionalNumber ReactiveExport { get; set; }
        public FractionalNumber ReactiveImport { get; set; }
        public FractionalNumber ActiveImport { get; set; }
        public FractionalNumber ActiveEnergy { get; set; }

        /// <summary>
        /// Multiplies all five energy values in place by the coefficient through FractionalNumber's
        /// * operator. A second call applies the coefficient again on top of the first.
        /// </summary>
        public void ApplyTransformation(FractionalNumber totalTransofrmCoeff)
        {
            ActiveExport *= totalTransofrmCoeff;
            ReactiveExport *= totalTransofrmCoeff;
            ReactiveImport *= totalTransofrmCoeff;
            ActiveImport *= totalTransofrmCoeff;
            ActiveEnergy *= totalTransofrmCoeff;
        }
    }

    public class Theresholds
    {
        public bool CommitPermissionActiveExport { get; set; }
        public double TgThreshold { get; set; }
        public double MaxAmperageThreshold { get; set; }
        public double MatchedVoltage { get; set; }
        public double LowVoltageThreshold { get; set; }
        public double HighVoltageThreshold { get; set; }
        public double AbortVoltageThreshold { get; set; }
        public double ZeroUnsimmetryThreshold { get; set; }
        public double ReverseUnsimmetryThreshold { get; set; }
        public double? FrequencyDeviationThreshold { get; set; }
    }

    public class YearProfile : BaseArchive
    {
        public YearProfile()
        {
            Units = ArchiveUnit.GetDefaultForYear();
            Title = "Годовой профиль";
            MeterInfo = new ArchiveMeterInfo();
        }

        public YearProfile(System.Collections.Generic.List<ArchiveUnit> units, ArchiveMeterInfo info)
        {
            // A null unit list falls back to the yearly defaults, but info is stored exactly as
            // passed.
            Units = units ?? ArchiveUnit.GetDefaultForYear();
            Title = "Годовой профиль";
            MeterInfo = info;
        }

        public YearProfile(CsvArchive rawArchive)
        {
            // Converts each raw CSV unit with CreateArchiveUnit and keeps the source order.
            Units = rawArchive.Units.Select(ArchiveUnit.CreateArchiveUnit).ToList();
            Title = "Годовой профиль";
            MeterInfo = rawArchive.MeterInfo;
        }

        public override string[][] GetCells()
        {
            // With no units there are no columns, so the result is an empty table rather than a
            // bare header row.
            if (Units == null || Units.Count == 0) return new string[0][];

            var outTable = new System.Collections.Generic.List<string[]>();
            // The empty first cell is the corner above the row-index column.
            var title = new System.Collections.Generic.List<string> { "" };
            title.AddRange(Units.Select(unit => unit.Title));
            outTable.Add(title.ToArray());
            
            // The row count comes from the first unit. For example, two units with 3 records each
            // give 4 rows of 3 cells, header included.
            for (var i = 0; i < Units.First().Records.Length; i++)
            {
                var row = new System.Collections.Generic.List<string>() { i.ToString() };
                row.AddRange(Units.Select(unit => unit.Records[i].Value.ToString()));
                outTable.Add(row.ToArray());
            }

            return outTable.ToArray();
        }
    }
}
