/*
 * Declares the external-influence journal profile. Codes 1 and 2 open and close the magnetic-field
 * group. Codes 3 and 4 are single events for the terminal-cover seal and housing-cover seal
 * groups.
 */
using DLMSClient.Net.DlmsEventsProfiles;
using System.Collections.Generic;

namespace DLMSClient.Net.MeterVariants.StemProfiles
{
    // Профиль ВНЕШНЕЕ ВОЗДЕЙСТВИЕ
    public class StemExternalInfluencesEventsProfile : BaseJournalProfile
    {
        public override List<IGroup> Groups { get; set; } = new List<IGroup>()
        {
            /* 1, 2 */ new PairEventGroup(GroupId.MagneticField, 1, "Магнитное поле - начало", 2, "Магнитное поле - окончание"),
            /* 3    */ new SingleEventGroup(GroupId.OperationOfTerminalCoverSeal, 3),
            /* 4    */ new SingleEventGroup(GroupId.OperationOfHousingCoverSeal, 4)
        };
    }
}
