/*
 * Holds one profile value with its OBIS code and power-of-ten scaler, and scales the raw value to
 * a double or a FractionalNumber.
 */
using System;

namespace DLMSClient.Net
{
    public class ProfileItem
    {
        public ProfileItem(string obisCode, object value, object scaler)
        {
            this.ObisCode = obisCode;
            this.Value = value;
            this.Scaler = scaler;
        }

        public string ObisCode { get; set; }

        public Object Value { get; set; }

        public Object Scaler { get; set; }

        /// <summary>
        /// Value and Scaler both pass through Convert.ToInt64 first, so a fractional raw value gets
        /// rounded. For example, value 1234 with scaler -2 and additionalMult 0 gives 12.34.
        /// </summary>
        public double? GetDoubleValue(int additionalMult)
        {
            var doubleValue = Convert.ToInt64(this.Value);
            var doubleScaler = Convert.ToInt64(this.Scaler);

            return doubleValue * Math.Pow(10, doubleScaler + additionalMult);
        }

        internal FractionalNumber GetFractionalValueForProfile(int additionalMult, long accurancy)
        {
            var units = Convert.ToInt64(this.Value);
            var scale = Convert.ToInt64(this.Scaler) + additionalMult;

            return new FractionalNumber(units, scale, accurancy);
        }
    }
}
