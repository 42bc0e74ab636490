/*
 * Backs an editor for a meter's Spodes 3 push setup. The full constructors unpack a
 * PushSetupSpodes3Settings and two event bitmaps into bindable properties, and GetSettings packs
 * the edited properties back into a new settings object. Service, Message and PushWorkMethod each
 * have an enum property and a display-string property that keep each other in step through three
 * static description dictionaries, which also fill the string lists. The current event state is
 * shown as newline-separated text and is mirrored as active entries in the filter view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Xml.Schema;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DLMSClient.Net;
using DLMSClient.Net.MeterVariants;
using Meter_Config.ViewModel;

namespace Meter_Config.Managers
{
    #region Push setup Spodes 3 (IO7)
    /// <summary>
    /// With OptOut serialization the enum properties and plain settings are written to JSON while
    /// the string mirrors are excluded; on load, setting each enum property rebuilds its string
    /// through the setter.
    /// </summary>
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptOut)]
    public class PushSetupSpodes3Model : ObservableObject
    {
        /// <summary>
        /// Starts as a None filter so the parameterless constructor leaves a usable Filter; the
        /// full constructors replace it before marking active states.
        /// </summary>
        PushFilterViewModel filter = new PushFilterViewModel(DLMSClient.Net.MeterVariants.PushEventBitMap.None);
        public PushFilterViewModel Filter
        {
            get => filter;
            set => Set(() => Filter, ref filter, value);
        }
        /// <summary>
        /// Display strings in the order the description dictionaries enumerate them; they hold no
        /// enum values, so a chosen string is mapped back through ServiceString, MessageString or
        /// PushWorkMethodString.
        /// </summary>
        public List<String> ServicesList { get; set; } = new List<String>();
        public List<String> MessageList { get; set; } = new List<String>();
        public List<String> MethodList { get; set; } = new List<String>();

        /// <summary>
        /// Fills only the three lists; the enum properties keep their defaults and their string
        /// mirrors stay null because no setter runs.
        /// </summary>
        public PushSetupSpodes3Model()
        {
            foreach (KeyValuePair<Gurux.DLMS.Objects.Enums.ServiceType, string> item in ServiceTypeDescription)
            {
                ServicesList.Add(item.Value);
            }
            foreach (KeyValuePair<Gurux.DLMS.Objects.Enums.MessageType, string> item in MessageTypeDescription)
            {
                MessageList.Add(item.Value);
            }
            foreach (KeyValuePair<Gurux.DLMS.Objects.PushWorkMethod, string> item in PushWorkMethodDescription)
            {
                MethodList.Add(item.Value);
            }
        }
        /// <summary>
        /// Filter must be replaced before the state loop, because the loop marks entries in
        /// Filter.CurrentStateModels. For each PushEventHelper.PushDescription key set in state,
        /// its text is appended to CurrentState with a newline and the filter entry whose Title
        /// equals that text is switched on; First throws InvalidOperationException if no title
        /// matches. CurrentState starts null, and null plus a string yields the string, so two set
        /// flags give "A\nB\n". HasFlag is true for a zero-valued key, so such an entry is listed
        /// whatever state holds.
        /// </summary>
        public PushSetupSpodes3Model(DLMSClient.Net.MeterVariants.PushEventBitMap state, DLMSClient.Net.MeterVariants.PushEventBitMap filter, DLMSClient.Net.MeterVariants.PushSetupSpodes3Settings setup)
        {
            Filter = new PushFilterViewModel(filter);
            foreach (KeyValuePair<Gurux.DLMS.Objects.Enums.ServiceType, string> item in ServiceTypeDescription)
            {
                ServicesList.Add(item.Value);
            }
            foreach (KeyValuePair<Gurux.DLMS.Objects.Enums.MessageType, string> item in MessageTypeDescription)
            {
                MessageList.Add(item.Value);
            }
            foreach (KeyValuePair<Gurux.DLMS.Objects.PushWorkMethod, string> item in PushWorkMethodDescription)
            {
                MethodList.Add(item.Value);
            }
            DestionationAddress = setup.DestionationAddress;
            foreach (var model in PushEventHelper.PushDescription)
            {
                if (state.HasFlag(model.Key))
                {
                    CurrentState += model.Value + "\n";
                    Filter.CurrentStateModels.First(x => x.Title.Equals(model.Value)).IsActive = true;
                }
            }
            // These enum setters index the description dictionaries, so a ServiceType, MessageType
            // or PushWorkMethod without an entry there throws KeyNotFoundException here.
            Service = setup.ServiceType;
            Message = setup.MessageType;
            RandomisationStartInterval = setup.RandomisationStartInterval;
            NumberOfRetries = setup.NumberOfRetries;
            // The three repetition-delay parts are flattened into separate properties so each can
            // be bound; GetSettings regroups them.
            RepetitionDelayMinTime = setup.RepetitionDelay.MinTime;
            RepetitionDelayMaxTime = setup.RepetitionDelay.MaxTime;
            RepetitionDelayExpTime = setup.RepetitionDelay.ExpTime;
            Port = setup.Port;
            ClientSap = setup.ClientSap;
            PushWorkMethod = setup.PushWorkMethod;
        }

        /// <summary>
        /// Runs the same steps in the same order as the three-argument constructor, so a change to
        /// one needs the matching change in the other.
        /// </summary>
        public PushSetupSpodes3Model(DLMSClient.Net.MeterVariants.PushEventBitMap state, DLMSClient.Net.MeterVariants.PushEventBitMap filter, DLMSClient.Net.MeterVariants.PushSetupSpodes3Settings setup, bool isKFmeter)
        {
            Filter = new PushFilterViewModel(filter);
            foreach (KeyValuePair<Gurux.DLMS.Objects.Enums.ServiceType, string> item in ServiceTypeDescription)
            {
                ServicesList.Add(item.Value);
            }
            foreach (KeyValuePair<Gurux.DLMS.Objects.Enums.MessageType, string> item in MessageTypeDescription)
            {
                MessageList.Add(item.Value);
            }
            foreach (KeyValuePair<Gurux.DLMS.Objects.PushWorkMethod, string> item in PushWorkMethodDescription)
            {
                MethodList.Add(item.Value);
            }
            DestionationAddress = setup.DestionationAddress;
            foreach (var model in PushEventHelper.PushDescription)
            {
                if (state.HasFlag(model.Key))
                {
                    CurrentState += model.Value + "\n";
                    Filter.CurrentStateModels.First(x => x.Title.Equals(model.Value)).IsActive = true;
                }
            }
            Service = setup.ServiceType;
            Message = setup.MessageType;
            RandomisationStartInterval = setup.RandomisationStartInterval;
            NumberOfRetries = setup.NumberOfRetries;
            RepetitionDelayMinTime = setup.RepetitionDelay.MinTime;
            RepetitionDelayMaxTime = setup.RepetitionDelay.MaxTime;
            RepetitionDelayExpTime = setup.RepetitionDelay.ExpTime;
            Port = setup.Port;
            ClientSap = setup.ClientSap;
            PushWorkMethod = setup.PushWorkMethod;
        }
        /// <summary>
        /// Builds a new settings object from the current property values, the reverse of the
        /// constructors' unpacking. The event state and filter are not part of it, and
        /// RepetitionDelay is rebuilt from the three flat time properties.
        /// </summary>
        public DLMSClient.Net.MeterVariants.PushSetupSpodes3Settings GetSettings()
        {
            return new DLMSClient.Net.MeterVariants.PushSetupSpodes3Settings
            {
                ClientSap = ClientSap,
                DestionationAddress = DestionationAddress,
                MessageType = Message,
                NumberOfRetries = NumberOfRetries,
                Port = Port,
                PushWorkMethod = PushWorkMethod,
                RandomisationStartInterval = RandomisationStartInterval,
                ServiceType = Service,
                RepetitionDelay = new Gurux.DLMS.Objects.RepetitionDelaySpodes
                {
                    ExpTime = RepetitionDelayExpTime,
                    MaxTime = RepetitionDelayMaxTime,
                    MinTime = RepetitionDelayMinTime
                },
            };
        }
        /// <summary>
        /// Display text per service type; the text doubles as the reverse-lookup key in
        /// ServiceString, so each value must stay unique.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public static Dictionary<Gurux.DLMS.Objects.Enums.ServiceType, string> ServiceTypeDescription = new Dictionary<Gurux.DLMS.Objects.Enums.ServiceType, string>
        {
            { Gurux.DLMS.Objects.Enums.ServiceType.HDLC, "HDLC" },
            { Gurux.DLMS.Objects.Enums.ServiceType.TCP, "TCP" },
            { Gurux.DLMS.Objects.Enums.ServiceType.UDP, "UDP" },
            { Gurux.DLMS.Objects.Enums.ServiceType.FTP, "FTP" },
            { Gurux.DLMS.Objects.Enums.ServiceType.SMTP, "SMTP" },
            { Gurux.DLMS.Objects.Enums.ServiceType.SMS, "SMS" },
            { Gurux.DLMS.Objects.Enums.ServiceType.MBus, "M-Bus" },
            { Gurux.DLMS.Objects.Enums.ServiceType.ZigBee, "ZigBee" },
            { Gurux.DLMS.Objects.Enums.ServiceType.Gateway, "DLMS Gateway" },
        };
        /// <summary>
        /// As with the other dictionaries, each description is matched back to its enum by exact
        /// string equality, here in PushWorkMethodString.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public static Dictionary<Gurux.DLMS.Objects.PushWorkMethod, string> PushWorkMethodDescription = new Dictionary<Gurux.DLMS.Objects.PushWorkMethod, string>
        {
            { Gurux.DLMS.Objects.PushWorkMethod.Unconfirmed_RetryOnProtocolSupportLevelFailure, "Unconfirmed, повторить попытку при сбое поддержки уровня протокола" },
            { Gurux.DLMS.Objects.PushWorkMethod.Unconfirmed_RetryOnSupportProtocolLevelConfirmationAbsence, "Unconfirmed, повторить попытку при отсутствии подтверждения уровня поддерживающего протокола" },
            { Gurux.DLMS.Objects.PushWorkMethod.Confirmed_RetryOnConfirmationAbsence, "Confirmed, повторить попытку при отсутствии подтверждения" },
        };
        /// <summary>
        /// Only these two message types can be set through Message; any other value makes its
        /// setter throw on the lookup.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public static Dictionary<Gurux.DLMS.Objects.Enums.MessageType, string> MessageTypeDescription = new Dictionary<Gurux.DLMS.Objects.Enums.MessageType, string>
        {
            {Gurux.DLMS.Objects.Enums.MessageType.AXDR, "A-XDR"},
            {Gurux.DLMS.Objects.Enums.MessageType.XML, "XML"},
        };

        private string destionationAddress;
        private Gurux.DLMS.Objects.PushWorkMethod pushWorkMethod;
        private string pushWorkMethodString, messageString;
        private Gurux.DLMS.Objects.Enums.MessageType message;
        private Gurux.DLMS.Objects.Enums.ServiceType service;
        private string serviceString;
        private ushort randomisationStartInterval;
        private byte numberOfRetries;
        private string port;
        private sbyte clientSap;
        private ushort repetitionDelayMinTime, repetitionDelayMaxTime, repetitionDelayExpTime;
        /// <summary>
        /// Newline-separated descriptions of the active push events, built only by the full
        /// constructors.
        /// </summary>
        private string currentState;

        /// <summary>
        /// After storing the enum, pushes the matching description into ServiceString. Trace for
        /// TCP: ServiceString becomes "TCP", its setter finds the TCP entry and sets Service again,
        /// Set sees no change, and the second ServiceString assignment stops at the inequality
        /// check, so the round trip ends after one pass.
        /// </summary>
        public Gurux.DLMS.Objects.Enums.ServiceType Service
        {
            get => service;
            set
            {
                Set(() => Service, ref service, value);
                ServiceString = ServiceTypeDescription[service];
            }
        }
        [Newtonsoft.Json.JsonIgnore]
        public string ServiceString
        {
            get => serviceString;
            set
            {
                // This check is what ends the round trip with Service; without it the two setters
                // would keep calling each other. If the text matches no description, the string is
                // stored but Service keeps its previous value.
                if (value != serviceString)
                {
                    Set(() => ServiceString, ref serviceString, value);
                    foreach (KeyValuePair<Gurux.DLMS.Objects.Enums.ServiceType, string> item in ServiceTypeDescription)
                    {
                        if (item.Value.Equals(value))
                        {
                            Service = item.Key;
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern as ServiceString, mapping the chosen text back to Message through
        /// MessageTypeDescription.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string MessageString
        {
            get => messageString;
            set
            {
                if (value != messageString)
                {
                    Set(() => MessageString, ref messageString, value);
                    foreach (KeyValuePair<Gurux.DLMS.Objects.Enums.MessageType, string> item in MessageTypeDescription)
                    {
                        if (item.Value.Equals(value))
                        {
                            Message = item.Key;
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern as ServiceString, mapping the chosen text back to PushWorkMethod through
        /// PushWorkMethodDescription.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string PushWorkMethodString
        {
            get => pushWorkMethodString;
            set
            {
                if (value != pushWorkMethodString)
                {
                    Set(() => PushWorkMethodString, ref pushWorkMethodString, value);
                    foreach (KeyValuePair<Gurux.DLMS.Objects.PushWorkMethod, string> item in PushWorkMethodDescription)
                    {
                        if (item.Value.Equals(value))
                        {
                            PushWorkMethod = item.Key;
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Stores the enum and then refreshes PushWorkMethodString, which sets this property once
        /// more with the same value and stops.
        /// </summary>
        public Gurux.DLMS.Objects.PushWorkMethod PushWorkMethod
        {
            get => pushWorkMethod;
            set
            {
                Set(() => PushWorkMethod, ref pushWorkMethod, value);
                PushWorkMethodString = PushWorkMethodDescription[pushWorkMethod];
            }
        }
        /// <summary>
        /// Same enum-to-string sync as Service; only the two MessageTypeDescription members are
        /// accepted.
        /// </summary>
        public Gurux.DLMS.Objects.Enums.MessageType Message
        {
            get => message;
            set
            {
                Set(() => Message, ref message, value);
                MessageString = MessageTypeDescription[message];
            } 
        }
        public ushort RandomisationStartInterval
        {
            get => randomisationStartInterval;
            set => Set(() => RandomisationStartInterval, ref randomisationStartInterval, value);
        }
        public byte NumberOfRetries
        {
            get => numberOfRetries;
            set => Set(() => NumberOfRetries, ref numberOfRetries, value);
        }

        public ushort RepetitionDelayMinTime
        {
            get => repetitionDelayMinTime;
            set => Set(() => RepetitionDelayMinTime, ref repetitionDelayMinTime, value);
        }

        public ushort RepetitionDelayMaxTime
        {
            get => repetitionDelayMaxTime;
            set => Set(() => RepetitionDelayMaxTime, ref repetitionDelayMaxTime, value);
        }

        public ushort RepetitionDelayExpTime
        {
            get => repetitionDelayExpTime;
            set => Set(() => RepetitionDelayExpTime, ref repetitionDelayExpTime, value);
        }

        public string Port
        {
            get => port;
            set => Set(() => Port, ref port, value);
        }

        /// <summary>
        /// A signed byte, so ClientSap only holds -128 to 127; it is copied to and from the
        /// settings unchanged.
        /// </summary>
        public sbyte ClientSap
        {
            get => clientSap;
            set => Set(() => ClientSap, ref clientSap, value);
        }

        public string DestionationAddress
        {
            get => destionationAddress;
            set => Set(() => DestionationAddress, ref destionationAddress, value);
        }

        public string CurrentState
        {
            get => currentState;
            set => Set(() => CurrentState, ref currentState, value);
        }
    }

    #endregion
}
