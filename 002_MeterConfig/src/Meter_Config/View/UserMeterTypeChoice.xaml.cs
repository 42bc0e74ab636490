/*
 * A modal window where the user picks a meter model by name from a combo box. The click handler
 * builds the matching meter object on the shared DLMS client and tries to connect with it. It
 * stores the result in the static selectedMeterType, which code that opened the window reads after
 * ShowDialog returns true.
 */
using DLMSClient.Net;
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    /// <summary>
    /// Логика взаимодействия для UserMeterTypeChoice.xaml
    /// </summary>
    public partial class UserMeterTypeChoice : Window
    {
        private ClientDLMS client { get; set; }

        public static BaseMeter selectedMeterType { get; set; }
        public UserMeterTypeChoice(ClientDLMS client)
        {
            this.client = client;
            InitializeComponent();
        }

        private void MeterTypeSelected_Click(object sender, RoutedEventArgs e)
        {
            String MeterTypeTxt = (String)MeterTypeCombo.SelectedItem;
            // Names are compared exactly; any other text, or no selection, matches no case and
            // leaves selectedMeterType with its previous value.
            switch (MeterTypeTxt)
            {
                case "Нартис-И100":
                    // The call runs synchronously with a token that can never be cancelled, so the
                    // window waits until TryToConnectSelectedMeter returns.
                    selectedMeterType = BaseMeter.TryToConnectSelectedMeter(client, default(CancellationToken), new KFSinglePhase(client, 1u));
                        break;
                case "Нартис-И300":
                        selectedMeterType = BaseMeter.TryToConnectSelectedMeter(client, default(CancellationToken), new KFThreePhase(client, 1u));

                    break;
                case "Нартис-100":
                        selectedMeterType = BaseMeter.TryToConnectSelectedMeter(client, default(CancellationToken), new GarlaniaSinglePhase(client, 1u));

                    break;
            }

            


            // DialogResult is true after every click, whether or not a case matched.
            this.DialogResult = true;

        }
    }
}
