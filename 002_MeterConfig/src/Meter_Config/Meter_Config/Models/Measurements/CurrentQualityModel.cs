/*
 * Turns a meter's current-quality response into display strings: three flicker values and two
 * unbalance coefficients, each with six decimals, or "-" when the meter returned no value. When
 * the response is not OK nothing is assigned and every property stays null.
 */
using DLMSClient.Net.MeterVariants;

namespace Meter_Config.ViewModel
{
    public class CurrentQualityModel
    {
        public CurrentQualityModel(Response<CurrentQuality> response)
        {
            if (response.IsOk)
            {
                FlickerA = response.Value.FlickerA.HasValue ? response.Value.FlickerA.Value.ToString("0.000000") : "-";
                FlickerB = response.Value.FlickerB.HasValue ? response.Value.FlickerB.Value.ToString("0.000000") : "-";
                FlickerC = response.Value.FlickerC.HasValue ? response.Value.FlickerC.Value.ToString("0.000000") : "-";
                // Both coefficients are multiplied by 100 to show a percentage, e.g. 0.0123
                // becomes "1.230000"; the decimal separator follows the current culture.
                ReverseUnsimmetryCoef = response.Value.ReverseUnsimmetryCoef.HasValue ? (response.Value.ReverseUnsimmetryCoef.Value * 100).ToString("0.000000") : "-";
                ZeroUnsimmetryCoef = response.Value.ZeroUnsimmetryCoef.HasValue ? (response.Value.ZeroUnsimmetryCoef.Value * 100).ToString("0.000000") : "-";
            }
        }


        public string FlickerA { get; set; }
        public string FlickerB { get; set; }
        public string FlickerC { get; set; }
        public string ReverseUnsimmetryCoef { get; set; }
        public string ZeroUnsimmetryCoef { get; set; }
    }
}
