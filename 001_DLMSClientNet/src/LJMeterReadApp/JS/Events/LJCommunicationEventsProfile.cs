/*
 * Defines the communication journal as two single-event groups: code 1 for Disconnect and code 2
 * for Connect.
 */
using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class LJCommunicationEventsProfile : BaseJournalProfile
    {
        public override List<IGroup> Groups { get; set; } = new List<IGroup>()
        {
            new LJCommunicationSingleEventGroup(GroupId.Disconnect, 1),
            new LJCommunicationSingleEventGroup(GroupId.Connect, 2)
        };
    }
}
