/*
 * Plain settings holder for a push setup. It combines Gurux DLMS message and service types, a
 * communication window given as start/end GXDateTime pairs, retry count and delay, destination
 * address, port and ClientSap. It has no logic, and CommunicationWindow stays null until set.
 */
using System.Collections.Generic;
using Gurux.DLMS;
using Gurux.DLMS.Objects;
using Gurux.DLMS.Objects.Enums;

namespace DLMSClient.Net.MeterVariants
{
    public class PushSetupSpodes3Settings
    {
        public string DestionationAddress { get; set; }
        public MessageType MessageType { get; set; }
        public ServiceType ServiceType { get; set; }
        public List<KeyValuePair<GXDateTime, GXDateTime>> CommunicationWindow { get; set; }
        public ushort RandomisationStartInterval { get; set; }
        public byte NumberOfRetries { get; set; }
        public RepetitionDelaySpodes RepetitionDelay { get; set; }
        public string Port { get; set; }
        public sbyte ClientSap { get; set; }
        public PushWorkMethod PushWorkMethod { get; set; }
    }
}
