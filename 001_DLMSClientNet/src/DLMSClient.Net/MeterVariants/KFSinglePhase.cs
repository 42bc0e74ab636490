using System.Threading;
using DLMSClient.Net.DlmsEventsProfiles;

namespace DLMSClient.Net.MeterVariants
{
    public class KFSinglePhase : LJSinglePhase
    {
        public KFSinglePhase(ClientDLMS dlmsClient, uint meterType) : base(dlmsClient, meterType)
        {
            dlmsClient.Spodes3Mode = true;
            _softwareObis = "0.0.96.1.8.255";
            _crc = "1.0.0.2.8.255";

            IsTimeZoneSupported = true;
            IsFullDisconnectControlModeRange = true;
            IsSpodes3PushSupported = true;
        }

        public override ProfileReadResponse ReadEventsProfiles(EventProfileType[] profiles, CancellationToken token)
        {
            return ReadEventsProfiles(profiles, EventProfileRequirements.GetRequirementsForGarlaniaSinglePhase, BaseJournalProfile.ConvertProfilesForKF, token);
        }
    }
}
