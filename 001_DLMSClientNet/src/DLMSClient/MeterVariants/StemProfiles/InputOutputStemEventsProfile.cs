/*
 * Declares a journal profile whose only group is an impulse-input event group built with the
 * ImpulseOutputMode id.
 */
using DLMSClient.Net.DlmsEventsProfiles;
using System.Collections.Generic;

namespace DLMSClient.Net.MeterVariants.StemProfiles
{
    // Профиль INPUT-OUTPUT
    public class InputOutputStemEventsProfile : BaseJournalProfile
    {
        public override List<IGroup> Groups { get; set; } = new List<IGroup>()
        {
            new StemImpulseInputEventGroup(GroupId.ImpulseOutputMode),
        };
    }
}
