/*
 * Declares the communication journal profile: code 1 is the Disconnect group and code 2 the
 * Connect group, both adding interface and address text.
 */
using DLMSClient.Net.DlmsEventsProfiles;
using System.Collections.Generic;

namespace DLMSClient.Net.MeterVariants.StemProfiles
{
    // Профиль СВЯЗИ
    public class StemCommunicationEventsProfile : BaseJournalProfile
    {
        public override List<IGroup> Groups { get; set; } = new List<IGroup>()
        {
            /* 1 */ new StemCommunicationSingleEventGroup(GroupId.Disconnect, 1),
            /* 2 */ new StemCommunicationSingleEventGroup(GroupId.Connect, 2),
        };
    }
}
