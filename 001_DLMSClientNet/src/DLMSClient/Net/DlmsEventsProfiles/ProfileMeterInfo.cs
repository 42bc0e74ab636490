/*
 * Holds a meter's type name, numeric type and software version, and converts them to and from rows
 * of strings. GetTable emits label/value rows keyed by the three title fields. GetXlsTable emits
 * the same three values in the same order without labels. Parse reads a label/value table back,
 * locating each row by its first cell.
 */
using System.Linq;
using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class ProfileMeterInfo
    {
        public MeterVariants.SoftwareVersion Version { get; set; }

        public string MeterType { get; set; }
        public uint MeterTypeInt { get; set; }

        private static readonly string _meterTypeTitle = "Тип счетчика";
        private static readonly string _puVersionTitle = "Версия ПУ";
        private static readonly string _miVersionTitle = "Версия МИ";

        /// <summary>
        /// A null MeterType prints as empty, and a null Version or MiVersion prints as "-", so the
        /// table never carries nulls.
        /// </summary>
        public List<List<string>> GetTable()
        {
            return new List<List<string>>
            {
                new List<string>{ _meterTypeTitle, $"{MeterType ?? ""} ({MeterTypeInt})" },
                new List<string>{ _puVersionTitle, Version?.PuVersionString ?? "-" },
                new List<string>{ _miVersionTitle, Version?.MiVersion?.ToString() ?? "-" }
            };
        }

        public List<string> GetXlsTable()
        {
            return new List<string>
            {
                $"{MeterType ?? ""} ({MeterTypeInt})",
                Version?.PuVersionString ?? "-",
                Version?.MiVersion?.ToString() ?? "-"
            };
        }

        /// <summary>
        /// Rows are located with First on their first cell, so a missing title row or an empty row
        /// throws instead of yielding defaults.
        /// </summary>
        public static ProfileMeterInfo Parse(List<List<string>> rawVersion)
        {
            var version = new ProfileMeterInfo();
            var meterType = rawVersion.First(line => line.First().Equals(_meterTypeTitle));
            // Splitting on spaces undoes the "Name (N)" format: "ABC (12)" gives MeterType "ABC"
            // and MeterTypeInt 12. A name containing spaces keeps only its first word.
            var temp = meterType.Last().Split(' ');

            version.MeterType = temp.First();

            try
            {
                // A cell without a number, such as "ABC", leaves an unparsable last token, so
                // MeterTypeInt falls back to 0 rather than failing the whole parse.
                version.MeterTypeInt = uint.Parse(temp.Last().Replace("(", "").Replace(")", ""));
            }
            catch
            {
                version.MeterTypeInt = 0;
            }

            var mi = rawVersion.First(line => line.First().Equals(_miVersionTitle)).Last();
            var pu = rawVersion.First(line => line.First().Equals(_puVersionTitle)).Last();

            // A PU of "-" or "N/A" becomes "00 00" before SoftwareVersion is built, while the same
            // MI placeholders are kept as "-".
            if (pu.Equals("-") || pu.Contains("N/A")) pu = "00 00";
            if (mi.Equals("-") || mi.Contains("N/A")) mi = "-";

            version.Version = new MeterVariants.SoftwareVersion(mi, pu);

            return version;
        }
    }
}
