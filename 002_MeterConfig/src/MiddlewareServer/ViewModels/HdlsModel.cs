/*
 * Describes one RS-485 serial port of a meter for the configuration screens and converts it into
 * an HdlcConfiguration for the client library. The UI binds to the display strings of
 * BaudDescription through BaudRates and SelectedSpeed, which translates the chosen string back
 * into the Speed enum that ToConfig sends. The static GetHdlsModels factories decide how many
 * ports to offer and which OBIS code each uses.
 */
using DLMSClient.Net;
using DLMSClient.Net.BaseTypes;
using Gurux.DLMS.Objects.Enums;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Meter_Config.Managers
{
    [JsonObject]
    public class HdlsModel : ObservableObject
    {
        /// <summary>
        /// Maps each supported baud rate to the text shown in the speed list; SelectedSpeed
        /// searches it in reverse to find the enum value.
        /// </summary>
        [JsonIgnore]
        public static Dictionary<BaudRate, string> BaudDescription = new Dictionary<BaudRate, string>
        {
            { BaudRate.Baudrate300 ,"300"},
            { BaudRate.Baudrate600, "600" },
            { BaudRate.Baudrate1200, "1200" },
            { BaudRate.Baudrate2400, "2400" },
            { BaudRate.Baudrate4800, "4800" },
            { BaudRate.Baudrate9600, "9600" },
            { BaudRate.Baudrate19200, "19200" },
            { BaudRate.Baudrate38400, "38400" },
            { BaudRate.Baudrate57600, "57600" },
            { BaudRate.Baudrate115200, "115200" },
        };

        /// <summary>
        /// Rebuilds the list of display strings on every read.
        /// </summary>
        public List<string> BaudRates
        {
            get
            {
                return BaudDescription.Select(s => s.Value).ToList();
            }
        }
        /// <summary>
        /// Raises no change notification, unlike the timeouts and address, so a direct assignment
        /// will not refresh bound views.
        /// </summary>
        public BaudRate Speed { get; set; }
        public int InterCharachterTimeout { get => _interCharachterTimeout; set => Set(ref _interCharachterTimeout, value); }
        public int InterFrameTimeout { get => _interFrameTimeout; set => Set(ref _interFrameTimeout, value); }
        public string Obis { get; set; }
        public int Address { get => _address; set => Set(ref _address, value); }
        public string Title { get; set; }

        private int _address;
        public string   SelectedSpeed
        {
            get => _selectedSpeed;
            // Stores the text first, then scans BaudDescription for an equal string: "9600" sets
            // Speed to Baudrate9600. A string with no match, such as "14400" or null, leaves Speed
            // at its previous value while SelectedSpeed still holds the unmatched text.
            set
            {
                Set(ref _selectedSpeed, value);
                foreach (var desc in BaudDescription)
                {
                    if (desc.Value.Equals(_selectedSpeed))
                    {
                        this.Speed = desc.Key;
                        break;
                    }
                }
            }
        }


        private string _selectedSpeed;
        private int _interCharachterTimeout;
        private int _interFrameTimeout;
        /// <summary>
        /// Accepts addresses from 0x10 to 0x3FFD inclusive, that is 16 through 16381; a freshly
        /// created model has Address 0 and so reports invalid until one is set.
        /// </summary>
        public bool IsAddresValid
        {
            get
            {
                if (Address < 0x10 || Address > 0x3FFD)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Passes InterFrameTimeout through as the configuration's InactivityTimeout; the overload
        /// below differs only in taking the OBIS code from its argument instead of this.Obis.
        /// </summary>
        public HdlcConfiguration ToConfig()
        {
            return new HdlcConfiguration
            {
                Obis = this.Obis,
                CommunicationSpeed = this.Speed,
                DeviceAddress = this.Address,
                InactivityTimeout = this.InterFrameTimeout,
                InterCharachterTimeout = this.InterCharachterTimeout,
            };
        }
        public HdlcConfiguration ToConfig(string usingObis)
        {
            return new HdlcConfiguration
            {
                Obis = usingObis,
                CommunicationSpeed = this.Speed,
                DeviceAddress = this.Address,
                InactivityTimeout = this.InterFrameTimeout,
                InterCharachterTimeout = this.InterCharachterTimeout,
            };
        }

        public static List<HdlsModel> GetHdlsModels(bool isSecondRsSupported)
        {
            if (isSecondRsSupported)
            {
                return new List<HdlsModel>
                {
                    new HdlsModel{Obis="0.1.22.0.0.255",Title="RS-485 #1"},
                    new HdlsModel{Obis="0.2.22.0.0.255",Title="RS-485 #2"},
                };
            }
            return new List<HdlsModel>
                {
                    new HdlsModel{Obis="0.1.22.0.0.255",Title="RS-485 #1"},
                };
        }

        /// <summary>
        /// When WSMeterUsed is false, isSecondRsSupported is ignored and one port with OBIS
        /// 0.0.22.0.0.255 is returned. When true, a second port yields the 0.1 and 0.2 codes and a
        /// lone port the 0.0 code, whereas the one-argument overload uses 0.1 for a lone port.
        /// </summary>
        public static List<HdlsModel> GetHdlsModels(bool isSecondRsSupported, bool WSMeterUsed)
        {
            if(WSMeterUsed)
            {
                if (isSecondRsSupported)
                {
                    return new List<HdlsModel>
                    {
                        new HdlsModel{Obis="0.1.22.0.0.255",Title="RS-485 #1"},
                        new HdlsModel{Obis="0.2.22.0.0.255",Title="RS-485 #2"},
                    };
                }
                return new List<HdlsModel>
                {
                    new HdlsModel{Obis="0.0.22.0.0.255",Title="RS-485 #1"},
                };
            }
            else
            {
                return new List<HdlsModel>
                {
                    new HdlsModel{Obis="0.0.22.0.0.255",Title="RS-485 #1"},
                };
            }
            
        }
    }
#pragma warning restore IDE1006 // Стили именования
}
