/*
 * Holds a single connection-state flag as a plain settable property.
 */
namespace Meter_Config.Models
{
    public class IsConnectedChanged
    {
        public bool IsConnected { get; set; }
    }
}
