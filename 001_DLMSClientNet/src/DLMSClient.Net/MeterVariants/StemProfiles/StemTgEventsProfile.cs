/*
 * Defines the tg journal as a single group that pairs code 1, threshold exceeded, with code 2, its
 * end.
 */
using System.Collections.Generic;

namespace DLMSClient.Net.MeterVariants.StemProfiles
{
    using DLMSClient.Net.DlmsEventsProfiles;

    public class StemTgEventsProfile: BaseJournalProfile
    {
        public override List<IGroup> Groups { get; set; } = new List<IGroup>()
        {
            new PairEventGroup(GroupId.Tg,1,"Превышение установленного порога tg - начало",2, "Превышение установленного порога tg - окончание")
        };
    }
}
