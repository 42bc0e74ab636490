using System.Text;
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

        public override Response<uint> GetSerial(CancellationToken token)
        {
            var result = Client.ReadData<byte[]>(_serialObis, token);
            uint.TryParse(result.IsOk ? Encoding.ASCII.GetString(result.Value) : null, out var serial);
            return new Response<uint>(result) { Value = serial };
        }
    }
}
