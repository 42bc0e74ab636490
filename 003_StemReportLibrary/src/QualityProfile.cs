/*
 * Holds profile records, empty by default, and two byte codes. Validate throws only when Records
 * has been set to null.
 */
namespace StemReportLibrary
{
    public class QualityProfile
    {
        public ProfileRecord[] Records { get; set; } = new ProfileRecord[0];
        internal const byte VoltageDeviationBeginCode = 0x08;
        internal const byte VoltageDeviationEndCode = 0x01;
        public void Validate()
        {
            if (Records == null)
                throw new IncorrectQualityProfileException();
        }
    }
}
