/*
 * Pairs meter info with the journal profiles read from it. The flag decides whether a failed
 * component throws.
 */
using DLMSClient.Net.DlmsEventsProfiles;

namespace DLMSClient.Net.MeterVariants
{
    public class ProfileReadResponse : ResponseBaseClass
    {
        public ProfileMeterInfo MeterInfo { get; set; }
        public BaseJournalProfile[] Profiles { get; set; }

        public ProfileReadResponse(bool throwIfError) : base(throwIfError)
        {
        }
    }
}
