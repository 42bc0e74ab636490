/*
 * Collects a meter's current network readings and rescales the electrical ones by transformer
 * ratios. It is built with throwIfError false, so failed component reads are recorded in Errors
 * and do not throw.
 */
using System.Linq;

namespace DLMSClient.Net.MeterVariants
{
    public class NetworkStateModel : ResponseBaseClass
    {
        public NetworkStateModel() : base(false) { }

        public CurrentParametersProfile ParametersProfile { get; set; }
        public double? Temperature { get; internal set; }
        public PassportDataModel PassportData { get; set; }
        public double?[] InphaseAngles { get; internal set; }
        public double?[] Tan { get; internal set; }
        public double?[] MaxPower { get; internal set; }
        public double? MiddlePower { get; internal set; }

        public SoftwareVersion MeterVersion { get; set; }
        public uint TransformationCoefficentVoltage { get; set; }
        public uint TransformationCoefficentAmperage { get; set; }

        /// <summary>
        /// Scales the profile by both ratios and the power values by their product. Voltage 10 and
        /// amperage 20 give 200, so MaxPower {1.5, null} becomes {300, null}. Each call multiplies
        /// again, and unset ratios default to 0, which zeroes the powers.
        /// </summary>
        public void ApplyTranformation()
        {
            ParametersProfile?.ApplyTransforamtion(TransformationCoefficentVoltage, TransformationCoefficentAmperage);
            uint fullTransformation = TransformationCoefficentVoltage * TransformationCoefficentAmperage;
            MaxPower = MaxPower?.Select(am => am * fullTransformation).ToArray();
            MiddlePower = MiddlePower * fullTransformation;
        }
    }
}
