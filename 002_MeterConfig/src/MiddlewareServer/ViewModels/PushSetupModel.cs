/*
 * Holds push-setup values as observable properties for binding, and converts them to and from a
 * PushSetupSettings object. Service and Message each stay paired with a display string: setting
 * either side updates the other through the static description dictionaries, and the string
 * setters' inequality checks end the mutual calls. The settings constructor loads the values and
 * zero-pads the destination address. GetPushSettings builds a new PushSetupSettings from the
 * current values, and assigning State refreshes a translated StateString. The dictionaries and
 * label strings are excluded from JSON, so the serialized form carries the enum values instead.
 */
using CommonDlmsModels;
using DLMSClient.Net.BaseTypes;
using Gurux.DLMS.Objects.Enums;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Meter_Config.Managers
{
    [JsonObject]
    public class PushSetupModel : ObservableObject
    {
        private ushort delay;
        private string destination;
        private MessageType message;
        private string messageString;
        private byte numberOfRetries;
        private ServiceType service;
        private string serviceString;
        private PushState state;

        /// <summary>
        /// Maps each service type to the label shown in ServicesList. The extra 0xFF key gets a
        /// translated label, and ServiceString falls back to the enum's ToString for any key
        /// missing here.
        /// </summary>
        [JsonIgnore]
        public static Dictionary<ServiceType, string> ServiceTypeDescription = new Dictionary<ServiceType, string>
        {
            { ServiceType.Hdlc ,"HDLC"},
            { ServiceType.Tcp, "TCP"},
            { (ServiceType) 0xFF, AppTranslator.GetTranslatedString("Отключен")}
        };

        /// <summary>
        /// Message-format labels. Message falls back to ToString for values not listed here, just
        /// as Service does.
        /// </summary>
        [JsonIgnore]
        public static Dictionary<MessageType, string> MessageTypeDescription = new Dictionary<MessageType, string>
        {
            { MessageType.CosemApdu,"A-XDR"},
            { MessageType.CosemApduXml, "XML"}
        };

        /// <summary>
        /// Both constructors fill this with the description labels, so every entry can be mapped
        /// back to a ServiceType by the ServiceString setter.
        /// </summary>
        public List<string> ServicesList { get; set; } = new List<string>();

        public List<string> MessageList { get; set; } = new List<string>();

        public PushSetupModel()
        {
            foreach (var service in ServiceTypeDescription)
            {
                this.ServicesList.Add(service.Value);
            }
            foreach (var message in MessageTypeDescription)
            {
                this.MessageList.Add(message.Value);
            }
        }

        private string NormalizeIp(string rawIp)
        {
            // Null or empty input is returned unchanged, so Destination simply receives it.
            if (rawIp == null || rawIp.Equals(string.Empty)) return rawIp;
            string[] devided = rawIp.Split(':');


            // Text after the first colon becomes the port. With no colon the port stays null and
            // no suffix is appended.
            string port = devided.Length > 1 ? devided[1] : null;
            string ip = devided[0];
            string newIp = "";

            string[] adressPartes = ip.Split('.');
            for (int i = 0; i < adressPartes.Length; i++)
            {
                string item = adressPartes[i];
                // Parts shorter than three characters get leading zeros, and longer parts are kept
                // as they are.
                while (item.Length < 3)
                {
                    item = item.Insert(0, "0");
                }
                newIp += item;
                if (i != adressPartes.Length - 1)
                    newIp += ".";
            }
            newIp = port == null ? newIp : newIp + ":" + port;
            return newIp;
        }


        /// <summary>
        /// Builds the label lists the same way as the parameterless constructor, then copies the
        /// settings through the property setters so the mirrored strings and change notifications
        /// follow.
        /// </summary>
        public PushSetupModel(PushSetupSettings settings, PushState state)
        {
            foreach (var service in ServiceTypeDescription)
            {
                this.ServicesList.Add(service.Value);
            }
            foreach (var message in MessageTypeDescription)
            {
                this.MessageList.Add(message.Value);
            }

            // Assigning through State also sets StateString.
            this.State = state;
            this.Delay = settings.RepetitionDelay;
            this.Destination = NormalizeIp(settings.DestionationAddress);
            this.Message = settings.MessageType;
            this.NumberOfRetries = settings.NumberOfRetries;
            this.Delay = settings.RepetitionDelay;
            this.Service = settings.ServiceType;
        }


        public byte NumberOfRetries { get => numberOfRetries; set => Set(ref numberOfRetries, value); }
        public ushort Delay { get => delay; set => Set(ref delay, value); }
        public string Destination { get => destination; set => Set(ref destination, value); }
        public ServiceType Service
        {
            get
            {
                return service;
            }
            set
            {
                // Set from ObservableObject stores the value and raises PropertyChanged when it
                // differs. The label is then derived: for example, ServiceType.Tcp yields "TCP",
                // and an unlisted value yields its enum name.
                Set(ref service, value);
                this.ServiceString = ServiceTypeDescription.ContainsKey(service) ? ServiceTypeDescription[service] : service.ToString();
            }
        }
        [JsonIgnore]
        public string ServiceString
        {
            get => serviceString;
            set
            {
                // Guards the two-way sync. Choosing "TCP" sets Service to Tcp, whose setter writes
                // "TCP" back here, and this check stops the loop. A label with no match changes
                // only the string, not Service.
                if (value != serviceString)
                {
                    Set(ref serviceString, value);

                    foreach (var desc in ServiceTypeDescription)
                    {
                        if (desc.Value.Equals(value))
                        {
                            this.Service = desc.Key;
                            break;
                        }
                    }
                }
            }
        }
        [JsonIgnore]
        public string MessageString
        {
            get => messageString;
            set
            {
                if (value != messageString)
                {
                    // Works the same way as ServiceString: a matching label such as "XML" sets
                    // Message to CosemApduXml, and the round trip stops at the inequality check.
                    Set(ref messageString, value);
                    foreach (var desc in MessageTypeDescription)
                    {
                        if (desc.Value.Equals(value))
                        {
                            this.Message = desc.Key;
                            break;
                        }
                    }
                }
            }
        }
        public MessageType Message
        {
            get
            {
                return message;
            }
            set
            {
                Set(ref message, value);
                // An unlisted MessageType shows its enum name, which matches no label, so Message
                // is not reassigned.
                this.MessageString = MessageTypeDescription.ContainsKey(message) ? MessageTypeDescription[message] : message.ToString();
            }
        }

        internal PushSetupSettings GetPushSettings()
        {
            // Underscore characters are stripped from the destination before it is copied out.
            // Destination must be non-null here, or Replace throws.
            string destionation = this.Destination.Replace("_", "");
            return new PushSetupSettings
            {
                DestionationAddress = destionation,
                MessageType = this.Message,
                NumberOfRetries = this.NumberOfRetries,
                RepetitionDelay = this.Delay,
                ServiceType = this.Service
            };
        }

        public PushState State
        {
            get => state;
            set
            {
                state = value;
                // Each assignment recomputes the display text from the new state.
                this.StateString = DescribeState(value);
            }
        }

        public string StateString { get; set; }

        /// <summary>
        /// Returns the translated text for each listed PushState. Any other value leaves the result
        /// as an empty string.
        /// </summary>
        private string DescribeState(PushState value)
        {
            string result = "";
            switch (value)
            {
                case PushState.Disconnected:
                    result = AppTranslator.GetTranslatedString("Отключен");
                    break;
                case PushState.Ready:
                    result = AppTranslator.GetTranslatedString("Готов");
                    break;
                case PushState.Pushing:
                    result = AppTranslator.GetTranslatedString("Отправка уведомления");
                    break;
                case PushState.PreparingMessages:
                    result = AppTranslator.GetTranslatedString("Подготовка сообщений");
                    break;
                case PushState.ReadyToPush:
                    result = AppTranslator.GetTranslatedString("Готов к отправке");
                    break;
                case PushState.PushingRepeat:
                    result = AppTranslator.GetTranslatedString("Готов к повторной отправке");
                    break;
                case PushState.PushingRepeatDelay:
                    result = AppTranslator.GetTranslatedString("Ожидание истечения таймаута на повторную отправку");
                    break;
                case PushState.PushSuccess:
                    result = AppTranslator.GetTranslatedString("Отправка завершена успешно");
                    break;
                case PushState.PushFailure:
                    result = AppTranslator.GetTranslatedString("Отправка завершена с ошибкой");
                    break;
            }
            return result;
        }
    }



}
