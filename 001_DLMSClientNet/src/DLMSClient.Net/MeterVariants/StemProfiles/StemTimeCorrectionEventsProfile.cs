/*
 * Sets the time-correction journal to a single StemTimeCorrectionEventGroup, which formats each
 * event's time shift itself.
 */
using System.Collections.Generic;

namespace DLMSClient.Net.MeterVariants.StemProfiles
{
    using DLMSClient.Net.DlmsEventsProfiles;

    public class StemTimeCorrectionEventsProfile: BaseJournalProfile
    {
        public override List<IGroup> Groups { get; set; } = new List<IGroup>()
        {
            new StemTimeCorrectionEventGroup(GroupId.TimeCorrectionProfile)
        };
    }
}
