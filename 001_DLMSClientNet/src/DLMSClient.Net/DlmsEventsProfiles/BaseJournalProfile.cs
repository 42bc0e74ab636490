/*
 * Turns event journals read from a meter, or parsed from CSV, into typed journal profiles for one
 * meter family. Each family has a template property that maps an EventProfileType to a concrete
 * BaseJournalProfile subclass, and that subclass's Groups list decides how events are classified.
 * The raw path goes through a ConvertProfilesForX wrapper into ConvertProfiles, which keeps only
 * incoming profiles whose type has a template and fills that template from the profile. The CSV
 * path goes through a ConvertProfilesFromX wrapper into ConvertCsvProfiles, which fills every
 * template from the whole CSV list. Either way, InitWith hands the data to each group, and each
 * group rebuilds its own Units.
 */
using DLMSClient.Net.MeterVariants;
using DLMSClient.Net.MeterVariants.StemProfiles;
using System.Collections.Generic;
using System.Linq;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    /// <summary>
    /// Holds a set of event groups; subclasses supply the groups, and this base class only drives
    /// their initialization and the per-family conversion.
    /// </summary>
    public class BaseJournalProfile
    {
        /// <summary>
        /// Has no initializer here, so it is null on a plain BaseJournalProfile; InitWith relies on
        /// a subclass override, such as CommunicationEventsProfile, to provide the list.
        /// </summary>
        public virtual List<IGroup> Groups { get; set; }
        
        /// <summary>
        /// Passes the same raw profile to every group in order; each group picks out only the units
        /// it recognizes, so one raw journal feeds several groups.
        /// </summary>
        public void InitWith(RawEventProfile profile)
        {
            foreach (var group in Groups)
            {
                group.InitWithRawEventProfile(profile);
            }
        }

        /// <summary>
        /// CSV counterpart of the method above: every group sees the full list of CSV rows and
        /// selects rows by its own text match.
        /// </summary>
        public void InitWith(List<CsvProfile> profile)
        {
            foreach (var group in Groups)
            {
                group.InitWithCsvProfile(profile);
            }
        }

        /// <summary>
        /// The ConvertProfilesForX wrappers differ only in the template table they pick; the family
        /// decides which raw profile types survive and which group classes decode them.
        /// </summary>
        public static BaseJournalProfile[] ConvertProfilesForGarlaniaSinglePhase(RawEventProfile[] profiles)
        {
            return ConvertProfiles(profiles, GarlaniaSinglePhaseProfilesTemplates);
        }

        public static BaseJournalProfile[] ConvertProfilesForLJ(RawEventProfile[] profiles)
        {
            return ConvertProfiles(profiles, LJProfilesTemplates);
        }

        public static BaseJournalProfile[] ConvertProfilesForNRTSLJ(RawEventProfile[] profiles)
        {
            return ConvertProfiles(profiles, NRTSLJProfilesTemplates);
        }

        public static BaseJournalProfile[] ConvertProfilesForWS(RawEventProfile[] profiles)
        {
            return ConvertProfiles(profiles, WSProfilesTemplates);
        }
        
        public static BaseJournalProfile[] ConvertProfilesForKF(RawEventProfile[] profiles)
        {
            return ConvertProfiles(profiles, KFProfilesTemplates);
        }

        public static BaseJournalProfile[] ConvertProfilesForGarlania(RawEventProfile[] profiles)
        {
            return ConvertProfiles(profiles, GarlaniaProfilesTemplates);
        }
        public static BaseJournalProfile[] ConvertProfilesForStem(RawEventProfile[] profiles)
        {
            return ConvertProfiles(profiles, StemProfilesTemplates);
        }

        /// <summary>
        /// Output order follows the input array, and raw profiles with no template for their type
        /// are dropped, so an empty or unmatched input yields an empty array. Example: with the LJ
        /// templates, an InputOutputEventsProfile input is skipped because that table has no such
        /// key.
        /// </summary>
        public static BaseJournalProfile[] ConvertProfiles(RawEventProfile[] profiles, Dictionary<EventProfileType, BaseJournalProfile> templates)
        {
            var convertedProfiles = new List<BaseJournalProfile>();
            foreach (var profile in profiles)
            {
                if (templates.ContainsKey(profile.ProfileType))
                {
                    // The templates dictionary was built fresh by its property getter for this
                    // call, so the instance taken here is new and can be filled in place rather
                    // than copied.
                    var convertedProfile = templates[profile.ProfileType];
                    convertedProfile.InitWith(profile);

                    convertedProfiles.Add(convertedProfile);
                }                
            }
            return convertedProfiles.ToArray();
        }

        /// <summary>
        /// Unlike ConvertProfiles, nothing is filtered by type: every template in the table is
        /// filled from all CSV rows and returned. The result therefore has one profile per
        /// template, for example 12 for Stem, even when some groups match no rows.
        /// </summary>
        private static BaseJournalProfile[] ConvertCsvProfiles(List<CsvProfile> data, Dictionary<EventProfileType, BaseJournalProfile> templates)
        {
            var resultProfiles = new List<BaseJournalProfile>();
            foreach (var profile in templates.Values.ToList())
            {
                profile.InitWith(data);
                resultProfiles.Add(profile);
            }
            return resultProfiles.ToArray();
        }

        /// <summary>
        /// The ConvertProfilesFromX wrappers are the CSV entry points, each pairing the CSV data
        /// with the matching family's template table.
        /// </summary>
        internal static BaseJournalProfile[] ConvertProfilesFromLJ(List<CsvProfile> data)
        {
            return ConvertCsvProfiles(data, LJProfilesTemplates);
        }

        internal static BaseJournalProfile[] ConvertProfilesFromWS(List<CsvProfile> data)
        {
            return ConvertCsvProfiles(data, WSProfilesTemplates);
        }

        internal static BaseJournalProfile[] ConvertProfilesFromGarlaniaSinglePhase(List<CsvProfile> data)
        {
            return ConvertCsvProfiles(data, GarlaniaSinglePhaseProfilesTemplates);
        }

        internal static BaseJournalProfile[] ConvertProfilesFromGarlania(List<CsvProfile> data)
        {
            return ConvertCsvProfiles(data, GarlaniaProfilesTemplates);
        }

        internal static BaseJournalProfile[] ConvertProfilesFromStem(List<CsvProfile> data)
        {
            return ConvertCsvProfiles(data, StemProfilesTemplates);
        }

        /// <summary>
        /// Expression-bodied (=&gt;), so each read builds a new dictionary with new profile
        /// instances, and templates are not shared between conversions. This table has no
        /// InputOutputEventsProfile entry, so that raw type is dropped for this family.
        /// </summary>
        private static Dictionary<EventProfileType, BaseJournalProfile> LJProfilesTemplates => new Dictionary<EventProfileType, BaseJournalProfile>
        {
            {EventProfileType.PowerEventsProfile, new LJPowerEventsProfile()},
            {EventProfileType.AmperageEventsProfile, new LJAmperageEventsProfile()},
            {EventProfileType.ExternalInfluenceEventsProfile, new LJExternalInfluencesEventsProfile()},
            {EventProfileType.SelfTestEventsProfile, new LJSelfTestEventsProfile()},
            {EventProfileType.TgEventsProfile, new TgEventsProfile()},
            {EventProfileType.NetworkQualityEventsProfile, new LJNetworkQualityEventsProfile()},        
            {EventProfileType.AccessControlEventsProfile, new LJAccessControlEventsProfile()},
            {EventProfileType.CommunicationEventsProfile, new  LJCommunicationEventsProfile()},
            {EventProfileType.CorrectionEventsProfile, new  LJCorrectionEventsProfile()},
            {EventProfileType.VoltageEventsProfile, new VoltageEventsProfile()},
            {EventProfileType.TimeCorrection, new StemTimeCorrectionEventsProfile()},
        };
        /// <summary>
        /// Same entries as LJProfilesTemplates, plus InputOutputEventsProfile decoded by
        /// InputOutputWSEventsProfile.
        /// </summary>
        private static Dictionary<EventProfileType, BaseJournalProfile> WSProfilesTemplates => new Dictionary<EventProfileType, BaseJournalProfile>
        {
            {EventProfileType.InputOutputEventsProfile, new InputOutputWSEventsProfile()},
            {EventProfileType.PowerEventsProfile, new LJPowerEventsProfile()},
            {EventProfileType.AmperageEventsProfile, new LJAmperageEventsProfile()},
            {EventProfileType.ExternalInfluenceEventsProfile, new LJExternalInfluencesEventsProfile()},
            {EventProfileType.SelfTestEventsProfile, new LJSelfTestEventsProfile()},
            {EventProfileType.TgEventsProfile, new TgEventsProfile()},
            {EventProfileType.NetworkQualityEventsProfile, new LJNetworkQualityEventsProfile()},        
            {EventProfileType.AccessControlEventsProfile, new LJAccessControlEventsProfile()},
            {EventProfileType.CommunicationEventsProfile, new  LJCommunicationEventsProfile()},
            {EventProfileType.CorrectionEventsProfile, new  LJCorrectionEventsProfile()},
            {EventProfileType.VoltageEventsProfile, new VoltageEventsProfile()},
            {EventProfileType.TimeCorrection, new StemTimeCorrectionEventsProfile()},
        };
        /// <summary>
        /// Identical entries to WSProfilesTemplates, kept as a separate table behind
        /// ConvertProfilesForKF.
        /// </summary>
        private static Dictionary<EventProfileType, BaseJournalProfile> KFProfilesTemplates => new Dictionary<EventProfileType, BaseJournalProfile>{
            {EventProfileType.InputOutputEventsProfile, new InputOutputWSEventsProfile()},
            {EventProfileType.PowerEventsProfile, new LJPowerEventsProfile()},
            {EventProfileType.AmperageEventsProfile, new LJAmperageEventsProfile()},
            {EventProfileType.ExternalInfluenceEventsProfile, new LJExternalInfluencesEventsProfile()},
            {EventProfileType.SelfTestEventsProfile, new LJSelfTestEventsProfile()},
            {EventProfileType.TgEventsProfile, new TgEventsProfile()},
            {EventProfileType.NetworkQualityEventsProfile, new LJNetworkQualityEventsProfile()},        
            {EventProfileType.AccessControlEventsProfile, new LJAccessControlEventsProfile()},
            {EventProfileType.CommunicationEventsProfile, new  LJCommunicationEventsProfile()},
            {EventProfileType.CorrectionEventsProfile, new  LJCorrectionEventsProfile()},
            {EventProfileType.VoltageEventsProfile, new VoltageEventsProfile()},
            {EventProfileType.TimeCorrection, new StemTimeCorrectionEventsProfile()},
        };
        /// <summary>
        /// Uses the non-prefixed profile classes together with the Stem external-influence and
        /// time-correction profiles. It differs from GarlaniaProfilesTemplates only in the
        /// input/output profile class.
        /// </summary>
        private static Dictionary<EventProfileType, BaseJournalProfile> GarlaniaSinglePhaseProfilesTemplates => new Dictionary<EventProfileType, BaseJournalProfile>
        {
            {EventProfileType.PowerEventsProfile, new PowerEventsProfile()},
            {EventProfileType.AmperageEventsProfile, new AmperageEventsProfile()},
            {EventProfileType.ExternalInfluenceEventsProfile, new StemExternalInfluencesEventsProfile()},
            {EventProfileType.SelfTestEventsProfile, new SelfTestEventsProfile()},
            {EventProfileType.TgEventsProfile, new TgEventsProfile()},
            {EventProfileType.NetworkQualityEventsProfile, new NetworkQualityEventsProfile()},        
            {EventProfileType.AccessControlEventsProfile, new AccessControlEventsProfile()},
            {EventProfileType.CommunicationEventsProfile, new  CommunicationEventsProfile()},
            {EventProfileType.CorrectionEventsProfile, new  CorrectionEventsProfile()},
            {EventProfileType.VoltageEventsProfile, new VoltageEventsProfile()},
            {EventProfileType.InputOutputEventsProfile, new InputOutputGarlaniaSinglePhaseEventsProfile()},
            {EventProfileType.TimeCorrection, new StemTimeCorrectionEventsProfile()},
        };
        /// <summary>
        /// Same as the single-phase table, except that InputOutputEventsProfile maps to
        /// InputOutputGarlaniaEventsProfile.
        /// </summary>
        private static Dictionary<EventProfileType, BaseJournalProfile> GarlaniaProfilesTemplates => new Dictionary<EventProfileType, BaseJournalProfile>{
            {EventProfileType.PowerEventsProfile, new PowerEventsProfile()},
            {EventProfileType.AmperageEventsProfile, new AmperageEventsProfile()},
            {EventProfileType.ExternalInfluenceEventsProfile, new StemExternalInfluencesEventsProfile()},
            {EventProfileType.SelfTestEventsProfile, new SelfTestEventsProfile()},
            {EventProfileType.TgEventsProfile, new TgEventsProfile()},
            {EventProfileType.NetworkQualityEventsProfile, new NetworkQualityEventsProfile()},        
            {EventProfileType.AccessControlEventsProfile, new AccessControlEventsProfile()},
            {EventProfileType.CommunicationEventsProfile, new CommunicationEventsProfile()},
            {EventProfileType.CorrectionEventsProfile, new CorrectionEventsProfile()},
            {EventProfileType.VoltageEventsProfile, new VoltageEventsProfile()},
            {EventProfileType.InputOutputEventsProfile, new InputOutputGarlaniaEventsProfile()},
            {EventProfileType.TimeCorrection, new StemTimeCorrectionEventsProfile()},
        };

        /// <summary>
        /// Uses Stem-specific classes for every one of its 12 types, including
        /// InputOutputStemEventsProfile.
        /// </summary>
        private static Dictionary<EventProfileType, BaseJournalProfile> StemProfilesTemplates => new Dictionary<EventProfileType, BaseJournalProfile>()
        {
            {EventProfileType.PowerEventsProfile, new StemPowerEventsProfile()},
            {EventProfileType.AmperageEventsProfile, new StemAmperageEventsProfile()},
            {EventProfileType.ExternalInfluenceEventsProfile, new StemExternalInfluencesEventsProfile()},
            {EventProfileType.SelfTestEventsProfile, new StemSelfTestEventsProfile()},
            {EventProfileType.TgEventsProfile, new StemTgEventsProfile()},
            {EventProfileType.NetworkQualityEventsProfile, new StemNetworkQualityEventsProfile()},        
            {EventProfileType.AccessControlEventsProfile, new StemAccessControlEventsProfile()},
            {EventProfileType.CommunicationEventsProfile, new StemCommunicationEventsProfile()},
            {EventProfileType.CorrectionEventsProfile, new StemCorrectionEventsProfile()},
            {EventProfileType.VoltageEventsProfile, new StemVoltageEventsProfile()},
            {EventProfileType.InputOutputEventsProfile, new InputOutputStemEventsProfile()},
            {EventProfileType.TimeCorrection, new StemTimeCorrectionEventsProfile()},
        };

        /// <summary>
        /// This is the LJ table with NRTSLJCorrectionEventsProfile for corrections. It adds four
        /// types no other table maps (TgBeyondThresholdIntegrationInterval,
        /// NetworkQualityBillingPeriod, PowerControl, LoadRelayBlockerControl), plus an
        /// InputOutputEventsProfile entry that reuses the Garlania single-phase decoder.
        /// </summary>
        private static Dictionary<EventProfileType, BaseJournalProfile> NRTSLJProfilesTemplates => new Dictionary<EventProfileType, BaseJournalProfile>
        {
            {EventProfileType.PowerEventsProfile, new LJPowerEventsProfile()},
            {EventProfileType.AmperageEventsProfile, new LJAmperageEventsProfile()},
            {EventProfileType.ExternalInfluenceEventsProfile, new LJExternalInfluencesEventsProfile()},
            {EventProfileType.SelfTestEventsProfile, new LJSelfTestEventsProfile()},
            {EventProfileType.TgEventsProfile, new TgEventsProfile()},
            {EventProfileType.NetworkQualityEventsProfile, new LJNetworkQualityEventsProfile()},        
            {EventProfileType.AccessControlEventsProfile, new LJAccessControlEventsProfile()},
            {EventProfileType.CommunicationEventsProfile, new LJCommunicationEventsProfile()},
            {EventProfileType.CorrectionEventsProfile, new NRTSLJCorrectionEventsProfile()},
            {EventProfileType.VoltageEventsProfile, new VoltageEventsProfile()},
            {EventProfileType.TimeCorrection, new StemTimeCorrectionEventsProfile()},
            {EventProfileType.TgBeyondThresholdIntegrationInterval, new NRTSLJExceedingThresholdOnIntegrationInterval()},
            {EventProfileType.NetworkQualityBillingPeriod, new NRTSLJNetworkQualityForBillingPeriodEventsProfile()},
            {EventProfileType.PowerControl, new LJPowerControlEventsProfile()},
            {EventProfileType.LoadRelayBlockerControl, new NRTSLJLoadRelayBlockerEventsProfile()},
            {EventProfileType.InputOutputEventsProfile, new InputOutputGarlaniaSinglePhaseEventsProfile()},
        };
    }
}
