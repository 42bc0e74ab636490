/*
 * Network-quality journal profile made of one group that reads network-quality bits.
 */
using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class LJNetworkQualityEventsProfile : BaseJournalProfile
    {
        public override List<IGroup> Groups { get; set; } = new List<IGroup> { new LJNetworkQualityEventGroup(GroupId.NetworkQualityBits) };
    }
}
