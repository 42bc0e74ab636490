using System.Collections.Generic;
using System.Threading;
using DLMSClient.Net.DlmsEventsProfiles;

namespace DLMSClient.Net.MeterVariants
{
    public class WSSinglePhase : LJSinglePhase
    {
        public WSSinglePhase(ClientDLMS dlmsClient, uint meterType) : base(dlmsClient, meterType)
        {
        }

        public override ProfileReadResponse ReadEventsProfiles(EventProfileType[] profiles, CancellationToken token)
        {
            return ReadEventsProfiles(profiles, EventProfileRequirements.GetRequirementsForGarlaniaSinglePhase, BaseJournalProfile.ConvertProfilesForWS, token);
        }

        public override BaseJournalProfile[] ParseProfileCsv(List<CsvProfile> data)
        {
            return BaseJournalProfile.ConvertProfilesFromWS(data);
        }
    }
}
