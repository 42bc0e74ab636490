/*
 * Collects the raw event records read for one event profile, tagged with that profile's type and
 * OBIS code.
 */
using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class RawEventProfile
    {
        public List<RawEventProfileUnit> Units { get; set; } = new List<RawEventProfileUnit>();

        public RawEventProfile() { }

        /// <summary>
        /// Copies the type and OBIS from the requirement and starts with no units.
        /// </summary>
        public RawEventProfile(EventProfileRequirements requirement)
        {
            ProfileType = requirement.ProfileType;
            Obis = requirement.Obis;
            Units = new List<RawEventProfileUnit>();
        }

        public EventProfileType ProfileType { get; set; }
        public string Obis { get; set; }
    }
}
