/*
 * One raw journal record: Value is the event code that event groups compare against, together with
 * its timestamp and work time.
 */
using System;
using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class RawEventProfileUnit
    {
        public ushort Value { get; set; }
        public DateTime DateTime { get; set; }
        public uint WorkTime { get; set; }
        public Dictionary<string, object> AdditionalAtributes { get; set; }
    }
}
