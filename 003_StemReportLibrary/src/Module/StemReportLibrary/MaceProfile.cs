/*
 * Defines an enum with two period values, Day and Week.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using StemReportLibrary.Properties;

namespace StemReportLibrary
{
    public enum MaceProfilePeriod
    {
        /// <summary>
        /// Day is zero, so an unset value defaults to Day.
        /// </summary>
        Day,
        Week
    }
}
