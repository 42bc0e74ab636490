using System.Collections.Generic;
using System.Linq;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    /// <summary>
    /// Что читать из счётчика для журнала событий: профиль, объект кода события и дополнительные колонки
    /// </summary>
    public class EventProfileRequirements
    {
        private static readonly string[] _interfaceAtributes = { "0.0.96.12.4.255", "0.0.96.12.6.255" };
        private static readonly string[] _timeCorrectionAtributes = { "0.0.1.0.1.255" };
        private static readonly string[] _stemVoltageAtributes = { "0.0.96.8.10.255", "1.0.12.7.4.255", "1.0.12.7.0.255" };

        private static readonly EventProfileRequirements[] _stem =
        {
            new EventProfileRequirements(EventProfileType.PowerEventsProfile, "0.0.99.98.7.255", "0.0.189.64.0.255"),
            new EventProfileRequirements(EventProfileType.AmperageEventsProfile, "0.0.99.98.8.255", "0.0.189.65.0.255"),
            new EventProfileRequirements(EventProfileType.ExternalInfluenceEventsProfile, "0.0.99.98.9.255", "0.0.189.66.0.255"),
            new EventProfileRequirements(EventProfileType.SelfTestEventsProfile, "0.0.99.98.10.255", "0.0.189.67.0.255"),
            new EventProfileRequirements(EventProfileType.TgEventsProfile, "0.0.99.98.11.255", "0.0.189.68.0.255"),
            new EventProfileRequirements(EventProfileType.NetworkQualityEventsProfile, "0.0.99.98.12.255", "0.0.189.69.0.255"),
            new EventProfileRequirements(EventProfileType.AccessControlEventsProfile, "0.0.99.98.13.255", "0.0.189.70.0.255", _interfaceAtributes),
            new EventProfileRequirements(EventProfileType.CommunicationEventsProfile, "0.0.99.98.14.255", "0.0.189.71.0.255", _interfaceAtributes),
            new EventProfileRequirements(EventProfileType.CorrectionEventsProfile, "0.0.99.98.15.255", "0.0.189.72.0.255", _interfaceAtributes),
            new EventProfileRequirements(EventProfileType.VoltageEventsProfile, "0.0.99.98.16.255", "0.0.189.73.0.255", _stemVoltageAtributes),
            new EventProfileRequirements(EventProfileType.InputOutputEventsProfile, "0.0.99.98.17.255", "0.0.189.74.0.255"),
            new EventProfileRequirements(EventProfileType.TimeCorrection, "0.0.99.98.18.255", null, _timeCorrectionAtributes),
        };

        private static readonly EventProfileRequirements[] _garlaniaSinglePhase =
        {
            new EventProfileRequirements(EventProfileType.VoltageEventsProfile, "0.0.99.98.0.255", "0.0.96.11.0.255"),
            new EventProfileRequirements(EventProfileType.AmperageEventsProfile, "0.0.99.98.1.255", "0.0.96.11.1.255"),
            new EventProfileRequirements(EventProfileType.PowerEventsProfile, "0.0.99.98.2.255", "0.0.96.11.2.255"),
            new EventProfileRequirements(EventProfileType.CorrectionEventsProfile, "0.0.99.98.3.255", "0.0.96.11.3.255", _interfaceAtributes),
            new EventProfileRequirements(EventProfileType.ExternalInfluenceEventsProfile, "0.0.99.98.4.255", "0.0.96.11.4.255"),
            new EventProfileRequirements(EventProfileType.CommunicationEventsProfile, "0.0.99.98.5.255", "0.0.96.11.5.255", _interfaceAtributes),
            new EventProfileRequirements(EventProfileType.AccessControlEventsProfile, "0.0.99.98.6.255", "0.0.96.11.6.255", _interfaceAtributes),
            new EventProfileRequirements(EventProfileType.SelfTestEventsProfile, "0.0.99.98.7.255", "0.0.96.11.7.255"),
            new EventProfileRequirements(EventProfileType.TgEventsProfile, "0.0.99.98.8.255", "0.0.96.11.8.255"),
            new EventProfileRequirements(EventProfileType.NetworkQualityEventsProfile, "0.0.99.98.9.255", "0.0.96.11.9.255"),
            new EventProfileRequirements(EventProfileType.InputOutputEventsProfile, "0.0.99.98.10.255", "0.0.96.11.10.255"),
            new EventProfileRequirements(EventProfileType.TimeCorrection, "0.0.99.98.11.255", null, _timeCorrectionAtributes),
        };

        public EventProfileRequirements(EventProfileType profileType, string obis, string eventCodeObis, params string[] additionalAtributes)
        {
            ProfileType = profileType;
            Obis = obis;
            EventCodeObis = eventCodeObis;
            AdditionalAtributes = additionalAtributes;
        }

        public EventProfileType ProfileType { get; }

        /// <summary>
        /// OBIS профиля журнала
        /// </summary>
        public string Obis { get; }

        /// <summary>
        /// OBIS колонки с кодом события (null, если каждая запись журнала - одно и то же событие)
        /// </summary>
        public string EventCodeObis { get; }

        /// <summary>
        /// OBIS дополнительных колонок записи
        /// </summary>
        public IEnumerable<string> AdditionalAtributes { get; }

        public static IEnumerable<EventProfileRequirements> GetRequirementsForStem(EventProfileType[] profiles)
        {
            return _stem.Where(requirement => profiles.Contains(requirement.ProfileType));
        }

        public static IEnumerable<EventProfileRequirements> GetRequirementsForGarlaniaSinglePhase(EventProfileType[] profiles)
        {
            return _garlaniaSinglePhase.Where(requirement => profiles.Contains(requirement.ProfileType));
        }
    }
}
