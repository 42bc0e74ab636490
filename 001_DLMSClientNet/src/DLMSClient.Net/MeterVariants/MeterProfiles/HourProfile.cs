/*
 * Holds an hourly-or-finer profile as a list of archive units, built from the hour defaults, from
 * a given list, or from a CSV archive's columns. GetCells turns the units into a text table: a
 * header row of unit titles, then one row per record index.
 */
using System.Collections.Generic;
using System.Linq;

namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Класс, описывающий профиль чаще, чем отчётный период (включая сами текущие измеренные мгновенные значения)
    /// </summary>
    public class HourProfile : BaseArchive
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public HourProfile()
        {
            Units = ArchiveUnit.GetDefaultForHour();
            Title = "Часовой профиль";
            MeterInfo = new ArchiveMeterInfo();
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="units"></param>
        /// <param name="info"></param>
        public HourProfile(List<ArchiveUnit> units, ArchiveMeterInfo info)
        {
            // A null list falls back to the hour defaults, but info is stored as given, even if
            // null.
            Units = units ?? ArchiveUnit.GetDefaultForHour();
            Title = "Часовой профиль";
            MeterInfo = info;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="rawArchive"></param>
        public HourProfile(CsvArchive rawArchive)
        {
            // Each CSV column becomes an ArchiveUnit through ArchiveUnit.CreateArchiveUnit, so
            // rawArchive and its Units must not be null.
            Units = rawArchive.Units.Select(ArchiveUnit.CreateArchiveUnit).ToList();
            Title = "Часовой профиль";
            MeterInfo = rawArchive.MeterInfo;
        }

        /// <summary>
        /// Получить ячейки
        /// </summary>
        /// <returns></returns>
        public override string[][] GetCells()
        {
            if (Units == null || Units.Count == 0) return new string[0][];
            List<string[]> retVal = new List<string[]>();
            // The empty first cell sits above the column of row indexes.
            var title = new List<string>() { "" };
            title.AddRange(Units.Select(unit => unit.Title));
            retVal.Add(title.ToArray());

            // The row count comes from the first unit, so every other unit must hold at least as
            // many records. Example: 2 units with 3 records each give 4 rows of 3 cells.
            for (int j = 0; j < Units.First().Records.Length; j++)
            {
                var line = new List<string>() { j.ToString() };
                line.AddRange(Units.Select(unit => unit.Records[j].Value.ToString()));
                retVal.Add(line.ToArray());
            }

            return retVal.ToArray();
        }
    }
}
