/*
 * Enumerates the electronic seal states; Unknown is zero and so the default.
 */
namespace Meter_Config.Managers
{
    public enum ElectronicSealsState
    {
        Unknown,
        Installed,
        Hacked,
        SubsequentAutopsies,
    }
}
