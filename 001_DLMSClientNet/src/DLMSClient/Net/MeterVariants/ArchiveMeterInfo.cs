/*
 * Holds a meter's type and software version and converts them to and from a three-row label/value
 * table. It uses its own placeholder literal for a missing PU version.
 */
using System.Collections.Generic;
using System.Linq;

namespace DLMSClient.Net.MeterVariants
{
    public class ArchiveMeterInfo
    {
        public SoftwareVersion Version { get; set; }

        public string MeterType { get; set; }
        public uint MeterTypeInt { get; set; }

        private static readonly string MeterTypeTitle = "Тип счетчика";
        private static readonly string PuVersionTitle = "Версия ПУ";
        private static readonly string MiVersionTitle = "Версия МИ";

        /// <summary>
        /// A null Version writes the fixed placeholder literal as the PU value, which Parse
        /// recognises.
        /// </summary>
        public List<List<string>> GetTable()
        {
            return new List<List<string>>
            {
                new List<string>{ MeterTypeTitle, $"{MeterType ?? ""} ({MeterTypeInt})" },
                new List<string>{ PuVersionTitle, Version?.PuVersionString ?? "Garlania_pp_soft" },
                new List<string>{ MiVersionTitle, Version?.MiVersion?.ToString() ?? "-" }
            };
        }

        /// <summary>
        /// There is no fallback here: a missing title row, or a type cell without a numeric last
        /// token such as "ABC", throws.
        /// </summary>
        public static ArchiveMeterInfo Parse(List<List<string>> rawVersion)
        {
            var version = new ArchiveMeterInfo();
            var meterType = rawVersion.First(line => line.First().Equals(MeterTypeTitle));
            var temp = meterType.Last().Split(' ');

            version.MeterType = temp.First();
            version.MeterTypeInt = uint.Parse(temp.Last().Replace("(", "").Replace(")", ""));

            // When the PU cell equals that placeholder, both versions are set to "-" and the MI
            // row is not read. A null Version therefore comes back as a SoftwareVersion rather
            // than null.
            if (rawVersion.First(line => line.First().Equals(PuVersionTitle)).Last().Equals("Garlania_pp_soft"))
            {
                version.Version = new SoftwareVersion("-", "-");
            }
            else
            {
                var mi = rawVersion.First(line => line.First().Equals(MiVersionTitle)).Last();
                var pu = rawVersion.First(line => line.First().Equals(PuVersionTitle)).Last();
                version.Version = new SoftwareVersion(mi, pu);
            }

            return version;
        }
    }
}
