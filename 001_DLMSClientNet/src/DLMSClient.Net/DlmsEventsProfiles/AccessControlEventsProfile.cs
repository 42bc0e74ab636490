/*
 * Defines the access-control journal as two single-event groups: meter access error numbered 1 and
 * protocol error numbered 2.
 */
using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class AccessControlEventsProfile : BaseJournalProfile
    {
        public override List<IGroup> Groups { get; set; } = new List<IGroup>()
        {
            new GarlaniaCommunicationSingleEventGroup(GroupId.MeterAccessError, 1),
            new GarlaniaCommunicationSingleEventGroup(GroupId.ProtocolError, 2)
        };
    }
}
