/*
 * Turns one tariff's energy readings from the meter library into display strings and writes them
 * as one semicolon-separated CSV row. Values are formatted with three decimals when the object is
 * built from a TariffEnergy, and readings that are absent stay null. CsvString then writes null
 * values as empty fields, in a fixed column order that is not the property order.
 */
using DLMSClient.Net.MeterVariants;
using Meter_Config.Models.CSV;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Meter_Config.ViewModel
{
    [JsonObject(MemberSerialization.OptOut)]
    public class TariffEnergyModel : ICsvWritable
    {
        public TariffEnergyModel(string tariff)
        {
            Tariff = tariff;
        }

        public TariffEnergyModel(TariffEnergy energy)
        {
            // The tariff number gets a T prefix, so tariff 2 becomes "T2".
            Tariff = $"T{energy.Tariff}";
            // Uses the current culture's decimal separator, so 12.5 shows as "12.500" or "12,500"
            // depending on the culture.
            ActiveExport = energy.ActiveExport?.DoubleValue.ToString("0.000");
            ReactiveExport = energy.ReactiveExport?.DoubleValue.ToString("0.000");
            ReactiveImport = energy.ReactiveImport?.DoubleValue.ToString("0.000");
            ActiveImport = energy.ActiveImport?.DoubleValue.ToString("0.000");
            ActiveEnergy = energy.ActiveEnergy?.DoubleValue.ToString("0.000");
        }

        public string Tariff { get; set; }
        public string ActiveExport { get; set; }
        public string ReactiveExport { get; set; }
        public string ReactiveImport { get; set; }
        public string ActiveImport { get; set; }
        public string ActiveEnergy { get; set; }

        public string CsvString()
        {
            var list = new List<string>
            {
                Tariff ?? "",
                ActiveImport?.ToString() ?? "",
                ActiveExport?.ToString() ?? "",
                ActiveEnergy?.ToString() ?? "",
                ReactiveImport?.ToString() ?? "",
                ReactiveExport?.ToString() ?? "",
            };
            // The columns are tariff, active import, active export, active energy, reactive import
            // and reactive export. With only active import 12.5 set, the row is "T1;12.500;;;;".
            return string.Join(";", list);
        }
    }
}
