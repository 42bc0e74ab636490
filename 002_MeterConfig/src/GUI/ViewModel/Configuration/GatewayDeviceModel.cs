/*
 * Plain data carrier that DlmsManager and the gateway page use for gateway reads and writes.
 */
using DLMSClient.Net.MeterVariants;

namespace Meter_Config.ViewModel.Configuration
{
    public class GatewayDeviceModel
    {
        public uint Timeout { get; set; }

        public GatewayConnectionStatus ConnectionStatus { get; set; }

        public GatewayType GatewayType { get; set; }
    }
}
