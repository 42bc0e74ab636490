/*
 * Holds threshold settings as plain settable values, with no validation or defaults beyond zero
 * and false.
 */
namespace DLMSClient.Net.MeterVariants
{
    public class IecSettings
    {
        /// <summary>
        /// The six absolute thresholds are paired with six relative ones below, one pair each for
        /// voltage, amperage, frequency, active, reactive and full power.
        /// </summary>
        public double AbsoluteVoltageThreshold { get; set; }

        public double AbsoluteAmperageThreshold { get; set; }

        public double AbsoluteFrequencyThreshold { get; set; }

        public double AbsoluteActivePowerThreshold { get; set; }

        public double AbsoluteReactivePowerThreshold { get; set; }

        public double AbsoluteFullPowerThreshold { get; set; }

        public double RelativeVoltageThreshold { get; set; }

        public double RelativeAmperageThreshold { get; set; }

        public double RelativeFrequencyThreshold { get; set; }

        public double RelativeActivePowerThreshold { get; set; }

        public double RelativeReactivePowerThreshold { get; set; }

        public double RelativeFullPowerThreshold { get; set; }

        /// <summary>
        /// Flag for whether the transformation coefficient is applied.
        /// </summary>
        public bool IsTransformationCoefficientApplied { get; set; }
    }
}
