using System.Collections.Generic;
using System.Threading;
using DLMSClient.Net.DlmsEventsProfiles;

namespace DLMSClient.Net.MeterVariants
{
    public class LJSinglePhase : GarlaniaSinglePhase
    {
        public LJSinglePhase(ClientDLMS dlmsClient, uint meterType) : base(dlmsClient, meterType)
        {
            IsCountOfAutomaticSwitchOnSupported = true;
        }

        public override ProfileReadResponse ReadEventsProfiles(EventProfileType[] profiles, CancellationToken token)
        {
            return ReadEventsProfiles(profiles, EventProfileRequirements.GetRequirementsForGarlaniaSinglePhase, BaseJournalProfile.ConvertProfilesForLJ, token);
        }

        public override BaseJournalProfile[] ParseProfileCsv(List<CsvProfile> data)
        {
            return BaseJournalProfile.ConvertProfilesFromLJ(data);
        }
    }
}
