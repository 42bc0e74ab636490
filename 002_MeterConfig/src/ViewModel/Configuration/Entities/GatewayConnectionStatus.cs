/*
 * Byte-backed gateway connection status with explicit values zero to three, including configured
 * pending activation and deactivation.
 */
namespace Meter_Config.ViewModel.Configuration
{
    public enum GatewayConnectionStatus : byte
    {
        NotActive = 0,
        Active = 1,
        ConfiguredForActivation = 2,
        ConfiguredForDeactivation = 3
    }
}
