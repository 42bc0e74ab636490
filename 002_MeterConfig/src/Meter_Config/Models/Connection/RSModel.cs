/*
 * Holds the serial-port connection choice: the ports found on the machine, the chosen port and
 * baud rate, and the baud rates the chosen port offers. Picking a port refreshes the rate list,
 * and each port or rate change writes the whole model into the connection settings. Load rebuilds
 * a model from that saved copy. The IDataErrorInfo indexer reports empty choices, and
 * GetLinkInterface turns the two stored strings into a COM link.
 */
using DLMSClient.Net;
using Meter_Config.Properties;
using Meter_Config.ViewModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Serialization;

namespace Meter_Config.Models
{
    /// <summary>
    /// Save stores this whole object under the "SavedRS" setting, so this attribute makes the
    /// settings provider write it as XML.
    /// </summary>
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class RSModel : BaseSettingsModel, IConnectionModel, IBaseModel, IDataErrorInfo
    {
        /// <summary>
        /// Ports fills in later, from a background task, so it is still null right after
        /// construction.
        /// </summary>
        public RSModel()
        {
            UpdatePortsList();
        }
        string[] ports;

        private string[] availableBaud;
        public string[] Ports
        {
            get => ports;
            set
            {
                Set(() => Ports, ref ports, value);
            }
        }
        string selectedPort;
        public string SelectedPort
        {
            get => selectedPort;

            set
            {
                Set(() => SelectedPort, ref selectedPort, value);
                // Refreshing the rate list can itself set SelectedSpeed when the port reports no
                // usable rates, so a port change may also change the speed before Save runs.
                UpdateSpeedList();
                Save();
            }
        }
        string selectedSpeed;
        public string SelectedSpeed
        {
            get => selectedSpeed;
            set
            {
                Set(() => SelectedSpeed, ref selectedSpeed, value);
                // Each change of speed is written to the settings at once; there is no separate
                // save step.
                Save();
            }
        }
        public string[] AvailableBaud
        {
            get => availableBaud; set
            {
                Set(() => AvailableBaud, ref availableBaud, value);
            }
        }

        /// <summary>
        /// These names must match the cases in the indexer below, or a listed property would never
        /// report an error.
        /// </summary>
        public override List<string> ValidatedProperties => new List<string>() { "SelectedPort", "SelectedSpeed" };

        /// <summary>
        /// int.Parse throws on a null or non-numeric speed, so callers should check that both
        /// validated properties report no error before asking for a link.
        /// </summary>
        public ILinkInterface GetLinkInterface()
        {
            int speed = int.Parse(selectedSpeed);
            return new ComInterface(selectedPort, speed, false);
        }

        public string Error => string.Empty;

        /// <summary>
        /// Returns an error text only for the two validated properties when they are null or empty;
        /// any other column name gets an empty string, meaning valid.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                string validationResult = string.Empty;
                switch (columnName)
                {
                    case "SelectedPort":
                        if (string.IsNullOrEmpty(SelectedPort))
                            validationResult = "Не выбран порт";
                        break;

                    case "SelectedSpeed":
                        if (string.IsNullOrEmpty(SelectedSpeed))
                            validationResult = "Не выбрана скорость";

                        break;
                }
                return validationResult;
            }
        }
        /// <summary>
        /// The port query runs on a started Task and the method returns before Ports is assigned,
        /// so callers cannot rely on Ports being filled when it returns.
        /// </summary>
        public async void UpdatePortsList()
        {
            new Task(() => { Ports = ComInterface.GetPorts(); }).Start();
        }
        public async void UpdateSpeedList()
        {
            try
            {
                var speeds = ComInterface.GetPortSpeeds(selectedPort);
                // Only rates above 300 are offered; for example, reported speeds 110, 300 and 9600
                // give the list {"9600"}.
                AvailableBaud = speeds.Where(x => x > 300).Select(x => x.ToString()).ToArray();
                // When nothing above 300 is reported, the speed falls back to 9600 (the rate
                // passed to the SerialPort constructor) and a fixed list of common rates is shown
                // instead.
                if (AvailableBaud.Length == 0)
                {
                    SerialPort serPort = new SerialPort(selectedPort, 9600);
                    SelectedSpeed = serPort.BaudRate.ToString();
                    AvailableBaud = new[] { "75", "110", "300", "1200", "2400", "4800", "9600", "14400", "19200", "38400", "57600", "76800", "115200", "128000" };
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Writes this object to the settings and saves them to disk at once.
        /// </summary>
        void Save()
        {
            ConnectionSettings.Default["SavedRS"] = this;
            ConnectionSettings.Default.Save();
        }
        /// <summary>
        /// Builds a fresh model rather than returning the saved instance, so that a new object runs
        /// the constructor's port scan.
        /// </summary>
        static public RSModel Load()
        {
            var savedModel = (RSModel)ConnectionSettings.Default["SavedRS"];
            if (savedModel == null) return new RSModel();
            // SelectedPort is assigned first, and its setter refreshes the rates and may set the
            // speed to 9600; the saved SelectedSpeed then overwrites that value. Both setters call
            // Save, so loading also writes the settings back.
            return new RSModel { SelectedPort = savedModel.SelectedPort, SelectedSpeed = savedModel.SelectedSpeed };
        }
    }
}
