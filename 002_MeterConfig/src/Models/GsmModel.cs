/*
 * Holds a meter modem's GSM settings and state for binding. It is built from a GsmInfo read from
 * the device and turned into a GsmConfiguration for writing back. Each enum-valued property keeps
 * a paired display string: setting Mode, Status or CircuitSwitchStatus looks the text up in a
 * dictionary, and setting ModeString searches the mode dictionary in reverse to set Mode.
 * Properties written through ObservableObject.Set raise PropertyChanged only when the value
 * differs, while the auto-properties raise none. An enum value missing from its dictionary throws
 * KeyNotFoundException.
 */
using DLMSClient.Net;
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight;
using Gurux.DLMS.Objects.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Meter_Config.Managers
{
    [JsonObject(MemberSerialization.OptOut)]
    public class GsmModel:ObservableObject
    {
        GsmCircuitSwitchStatus _circuitSwitchStatus;
        GsmStatus _status;

        [JsonIgnore]
        public Dictionary<GsmCircuitSwitchStatus, string> CircuitSwitchStatusDesDictionary = new Dictionary<GsmCircuitSwitchStatus, string>()
        {
            { GsmCircuitSwitchStatus.Active, "Активен" },
            { GsmCircuitSwitchStatus.Inactive, "Неактивен" },
            { GsmCircuitSwitchStatus.IncomingCall, "Входящий вызов" }
        };

        [JsonIgnore]
        public static Dictionary<ModemMode, string> ModesDescription = new Dictionary<ModemMode, string>()
        {
            {ModemMode.Csd, "CSD" },
            {ModemMode.Client, "Клиент" },
            {ModemMode.Server, "Сервер" },
            {ModemMode.GSM7E1, "Сервер (И100/И300)" }
        };

        private readonly Dictionary<GsmStatus, string> GsmStatusDictionary = new Dictionary<GsmStatus, string>()
        {
            { GsmStatus.Denied, "Отказ" },
            { GsmStatus.Home, "Домашняя сеть" },
            { GsmStatus.None, "-" },
            { GsmStatus.Roaming, "Роуминг" },
            { GsmStatus.Searching, "Поиск сети" },
            { GsmStatus.Unknown, "Неизвестно" }
        };

        private ModemMode mode;
        private string modeString;
        private int interCharachterTimeout;
        private int interFrameTimeout;
        private int inactivityTimeout;
        /// <summary>
        /// Modes exposes three of the four descriptions. The GSM7E1 text is not among them, but
        /// ModeString can still hold it after Mode is set to GSM7E1 or GSM7E1Server.
        /// </summary>
        private List<string> modes = new List<string>() { ModesDescription[ModemMode.Csd],
            ModesDescription[ModemMode.Client],
            ModesDescription[ModemMode.Server]
        };

        public GsmModel()
        {

        }

        /// <summary>
        /// Assigns through the property setters, so the display strings are filled in the same way
        /// as for any other assignment. A null IMEI is stored as "-".
        /// </summary>
        public GsmModel(GsmInfo gsmInfo)
        {
            Operator = gsmInfo.Operator;
            CircuitSwitchStatus = gsmInfo.CircuitSwitchStatus;
            Status = gsmInfo.Status;
            ClientIP = gsmInfo.ClientIP;
            ServerIP = gsmInfo.ServerIP;
            Port = gsmInfo.Port;
            InterCharachterTimeout = gsmInfo.InterCharachterTimeout;
            InterFrameTimeout = gsmInfo.InterFrameTimeout;
            Mode = gsmInfo.Mode;
            SmsCenter = gsmInfo.SmsCenter;
            SignalLevel = gsmInfo.SignalLevel;
            ApnUser = gsmInfo.ApnUser;
            ApnPassword = gsmInfo.ApnPassword;
            APN = gsmInfo.Apn;
            InactivityTimeout = gsmInfo.InactivityTimeout;
            IMEI = gsmInfo.IMEI ?? "-";
        }

        public string APN { get; set; }

        public int InactivityTimeout
        {
            get => inactivityTimeout; set => Set(ref inactivityTimeout, value);
        }

        public string IMEI { get; set; }

        public string ApnUser { get; set; }

        public string ApnPassword { get; set; }

        public ModemMode Mode
        {
            get => mode; set
            {
                // The raw value is stored first, so Mode keeps GSM7E1Server even though its text
                // is taken from GSM7E1. If the lookup below throws, mode already holds the new
                // value.
                Set(ref mode, value);
                try
                {
                    if (value == ModemMode.GSM7E1Server) value = ModemMode.GSM7E1;
                    // Uses the overload with an explicit name because the field belongs to
                    // ModeString, so the notification is raised for ModeString rather than Mode.
                    Set(nameof(ModeString), ref modeString, ModesDescription[value]);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public string ModeString
        {
            get => modeString; set
            {
                // Setting Mode below writes the same text back into modeString, which Set then
                // ignores. Text that matches no description changes only ModeString and leaves
                // Mode as it was.
                if(!string.Equals(modeString, value))
                {
                    Set(ref modeString, value);
                    foreach (var modeDescription in ModesDescription)
                        if (modeDescription.Value.Equals(value))
                            Mode = modeDescription.Key;
                }
            }
        }

        public string SmsCenter { get; set; }

        public string Operator { get; set; }

        public string ClientIP { get; set; }

        public string ServerIP { get; set; }

        public ushort Port { get; set; }

        public int InterCharachterTimeout { get => interCharachterTimeout; set => Set(ref interCharachterTimeout, value); }

        public int InterFrameTimeout { get => interFrameTimeout; set => Set(ref interFrameTimeout, value); }

        /// <summary>
        /// Carries only a subset of the settings. ServerIP, InactivityTimeout, IMEI and the status
        /// fields are not part of the result.
        /// </summary>
        internal GsmConfiguration ToConfiguration()
        {
            return new GsmConfiguration
            {
                APN = APN,
                ApnPassword = ApnPassword,
                ApnUser = ApnUser,
                ClientIP = ClientIP,
                SmsCenter = SmsCenter,
                Mode = Mode,
                InterCharachterTimeout = InterCharachterTimeout,
                InterFrameTimeout = InterFrameTimeout,
                Port = Port
            };
        }

        public GsmCircuitSwitchStatus CircuitSwitchStatus
        {
            get => _circuitSwitchStatus;
            set
            {
                _circuitSwitchStatus = value;
                // Both values are assigned directly rather than through Set, so neither this
                // setter nor the one for Status raises PropertyChanged.
                CircuitSwitchStatusString = CircuitSwitchStatusDesDictionary[value];
            }
        }

        public string CircuitSwitchStatusString { get; set; }

        public string StatusString { get; set; }

        public GsmStatus Status {
            get => _status;
            set {
                _status = value;
                StatusString = GsmStatusDictionary[value];
            }
        }

        public List<string> Modes
        {
            get => modes; set => Set(ref modes, value);
        }

        public string SignalLevel { get; internal set; }

        public string GetFullCommunicationParameters()
        {
            // Example: a Mode whose integer value is 2 with SmsCenter "123" gives "2/123". A null
            // SmsCenter gives "2/".
            string mode = $"{(int)Mode}/{this.SmsCenter}";
            return mode;
        }

        public string GetFullAPN()
        {
            // Null parts concatenate as empty strings, so APN "net" with a null user and password
            // yields "net//".
            return APN + "/" + ApnUser + "/" + ApnPassword;
        }
    }
}
