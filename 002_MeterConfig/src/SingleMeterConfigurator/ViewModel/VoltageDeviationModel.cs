/*
 * Converts a meter's current-quality response into twelve display strings: positive and negative
 * voltage deviation for phases A, B and C, both as raw values and as percentages. Each present
 * value is formatted with six decimals, and each missing one becomes a dash. When the response is
 * not OK, no property is assigned and all twelve stay null. This differs from the dash shown for a
 * single missing value, so a binding must handle both null and "-".
 */
using DLMSClient.Net.MeterVariants;

namespace Meter_Config.ViewModel
{
    public class VoltageDeviationModel
    {
        public VoltageDeviationModel(Response<CurrentQuality> response) 
        {
            // The response itself must not be null. Value is read only when IsOk is true.
            if (response.IsOk)
            {
                // For example, 1.5 gives "1.500000" and an absent value gives "-". The decimal
                // separator follows the current culture.
                PositiveDeviationPhaseA = response.Value.PositiveDeviationPhaseA.HasValue ? response.Value.PositiveDeviationPhaseA.Value.ToString("0.000000") : "-";
                NegativeDeviationPhaseA = response.Value.NegativeDeviationPhaseA.HasValue ? response.Value.NegativeDeviationPhaseA.Value.ToString("0.000000") : "-";
                PositiveDeviationPhaseB = response.Value.PositiveDeviationPhaseB.HasValue ? response.Value.PositiveDeviationPhaseB.Value.ToString("0.000000") : "-";
                NegativeDeviationPhaseB = response.Value.NegativeDeviationPhaseB.HasValue ? response.Value.NegativeDeviationPhaseB.Value.ToString("0.000000") : "-";
                PositiveDeviationPhaseC = response.Value.PositiveDeviationPhaseC.HasValue ? response.Value.PositiveDeviationPhaseC.Value.ToString("0.000000") : "-";
                NegativeDeviationPhaseC = response.Value.NegativeDeviationPhaseC.HasValue ? response.Value.NegativeDeviationPhaseC.Value.ToString("0.000000") : "-";

                // The percentage values use the same six-decimal format and the same dash for
                // missing values.
                PositiveDeviationPhaseAPercent = response.Value.PositiveDeviationPhaseAPercent.HasValue ? response.Value.PositiveDeviationPhaseAPercent.Value.ToString("0.000000") : "-";
                NegativeDeviationPhaseAPercent = response.Value.NegativeDeviationPhaseAPercent.HasValue ? response.Value.NegativeDeviationPhaseAPercent.Value.ToString("0.000000") : "-";
                PositiveDeviationPhaseBPercent = response.Value.PositiveDeviationPhaseBPercent.HasValue ? response.Value.PositiveDeviationPhaseBPercent.Value.ToString("0.000000") : "-";
                NegativeDeviationPhaseBPercent = response.Value.NegativeDeviationPhaseBPercent.HasValue ? response.Value.NegativeDeviationPhaseBPercent.Value.ToString("0.000000") : "-";
                PositiveDeviationPhaseCPercent = response.Value.PositiveDeviationPhaseCPercent.HasValue ? response.Value.PositiveDeviationPhaseCPercent.Value.ToString("0.000000") : "-";
                NegativeDeviationPhaseCPercent = response.Value.NegativeDeviationPhaseCPercent.HasValue ? response.Value.NegativeDeviationPhaseCPercent.Value.ToString("0.000000") : "-";
            }
        }
        public string PositiveDeviationPhaseA { get; set; }
        public string NegativeDeviationPhaseA { get; set; }
        public string PositiveDeviationPhaseB { get; set; }
        public string NegativeDeviationPhaseB { get; set; }
        public string PositiveDeviationPhaseC { get; set; }
        public string NegativeDeviationPhaseC { get; set; }

        public string PositiveDeviationPhaseAPercent { get; set; }
        public string NegativeDeviationPhaseAPercent { get; set; }
        public string PositiveDeviationPhaseBPercent { get; set; }
        public string NegativeDeviationPhaseBPercent { get; set; }
        public string PositiveDeviationPhaseCPercent { get; set; }
        public string NegativeDeviationPhaseCPercent { get; set; }
    }
}
