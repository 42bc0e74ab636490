/*
 * Turns a current-quality response into display strings for the current readings and the day-zone
 * readings. Each nullable value becomes its text, or "-" when it is missing. When the response is
 * not OK, nothing is set and every property stays null.
 */
using DLMSClient.Net.MeterVariants;
using DLMSClient.Net.BaseTypes;
using Meter_Config.Managers;
using Meter_Config.Models;
using System.Windows;

namespace Meter_Config.ViewModel
{
    public class DayZonesModel
    {
        public DayZonesModel(Response<CurrentQuality> response)
        {
            if (response.IsOk)
            {
                CurrentDuration = (response.Value.CurrentDuration != null) ? response.Value.CurrentDuration.ToString() : "-";
                // The format gives six decimal places, so 0.5 shows as 0.500000.
                CurrentReactive = (response.Value.CurrentReactive != null) ? response.Value.CurrentReactive.Value.ToString("0.000000") : "-";
                // A zone value of 2 selects the low-consumption label, and any other non-null
                // value selects the high-consumption label. Both are translated for the current
                // language.
                if (response.Value.CurrentDayZone != null)
                    CurrentDayZone = (response.Value.CurrentDayZone == 2) ? AppTranslator.GetTranslatedString("Зона низкого потребления") : AppTranslator.GetTranslatedString("Зона высокого потребления");
                else
                {
                    CurrentDayZone = "-";
                }
                LowZoneDuration = (response.Value.LowZoneDuration != null) ? response.Value.LowZoneDuration.ToString() : "-";
                HighZoneDuration = (response.Value.HighZoneDuration != null) ? response.Value.HighZoneDuration.ToString() : "-";
                LowZoneMaxValue = (response.Value.LowZoneMaxValue != null) ? response.Value.LowZoneMaxValue.ToString() : "-";
                HighZoneMaxValue = (response.Value.HighZoneMaxValue != null) ? response.Value.HighZoneMaxValue.ToString() : "-";
            }
        }

        public string CurrentReactive { get; }
        public string CurrentDuration { get; set; }
        public string CurrentDayZone { get; set; }
        public string LowZoneDuration { get; }
        public string HighZoneDuration { get; }
        public string LowZoneMaxValue { get; }
        public string HighZoneMaxValue { get; }
    }
}
