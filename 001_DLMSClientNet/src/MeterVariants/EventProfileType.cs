/*
 * Identifies the meter's event journals. The first eleven members each carry a comment with a pair
 * of codes, and the last five carry none.
 */
namespace DLMSClient.Net.DlmsEventsProfiles
{
    public enum EventProfileType
    {
        PowerEventsProfile,             //189.64.0.255:99.98.7
        AmperageEventsProfile,          //189.65.0.255:99.98.8
        ExternalInfluenceEventsProfile, //189.66.0.255:99.98.9
        SelfTestEventsProfile,          //189.67.0.255:99.98.10
        TgEventsProfile,                //189.68.0.255:99.98.11
        NetworkQualityEventsProfile,    //189.69.0.255:99.98.12
        AccessControlEventsProfile,     //189.70.0.255:99.98.13
        CommunicationEventsProfile,     //189.71.0.255:99.98.14
        CorrectionEventsProfile,        //189.72.0.255:99.98.15
        VoltageEventsProfile,           //189.73.0.255:99.98.16
        InputOutputEventsProfile,       //189.74.0.255:99.98.17
        /// <summary>
        /// Values follow declaration order, so these take 11 to 15, and inserting a member earlier
        /// shifts every later value.
        /// </summary>
        TimeCorrection,
        TgBeyondThresholdIntegrationInterval,
        NetworkQualityBillingPeriod,
        PowerControl,
        LoadRelayBlockerControl,
    }
}
