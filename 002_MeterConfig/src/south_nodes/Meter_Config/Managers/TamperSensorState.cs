/*
 * Two-state tamper sensor reading; Closed is zero and therefore the default value.
 */
namespace Meter_Config.Managers
{
    public enum TamperSensorState
    {
        Closed,
        Opened
    }
}
