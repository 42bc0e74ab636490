/*
 * Describes the tg journal as one pair group: code 0x01 marks the start and 0x02 the end of
 * exceeding the set tg threshold.
 */
using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class TgEventsProfile : BaseJournalProfile
    {
        public override List<IGroup> Groups { get; set; } = new List<IGroup>
        {
            new PairEventGroup(GroupId.Tg, 0x1, "Превышение установленного порога tg - начало", 0x02, "Превышение установленного порога tg - окончание"),
        };
    }
}
