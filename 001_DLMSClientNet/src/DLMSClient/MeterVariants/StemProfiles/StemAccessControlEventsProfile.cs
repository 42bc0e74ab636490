/*
 * Declares the request/response control journal profile with two communication-style groups, for
 * codes 1 and 2, which add interface and address text.
 */
using DLMSClient.Net.DlmsEventsProfiles;
using System.Collections.Generic;

namespace DLMSClient.Net.MeterVariants.StemProfiles
{
    // Профиль УПРАВЛЕНИЕ ЗАПРОСОМ/ОТВЕТОМ
    public class StemAccessControlEventsProfile : BaseJournalProfile
    {
        public override List<IGroup> Groups { get; set; } = new List<IGroup>()
        {
            /* 1 */ new StemCommunicationSingleEventGroup(GroupId.MeterAccessError, 1),
            /* 2 */ new StemCommunicationSingleEventGroup(GroupId.ProtocolError, 2),
        };
    }
}
