/*
 * Two-value zone type; Low is zero and therefore the default value.
 */
using Meter_Config.Managers;

namespace Meter_Config.ViewModel
{
    public enum ZoneType
    {
        Low,
        High
    }
}
