/*
 * Communication journal profile used by the Garlania tables: disconnect events (code 1) and
 * connect events (code 2) each fill their own group.
 */
using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class CommunicationEventsProfile : BaseJournalProfile
    {
        public override List<IGroup> Groups { get; set; } = new List<IGroup>
            {
                new GarlaniaCommunicationSingleEventGroup(GroupId.Disconnect, 1),
                new GarlaniaCommunicationSingleEventGroup(GroupId.Connect, 2),
            };
    }
}
