/*
 * Flags enum for magnetic state; Fixed is bit 0x1 and Now bit 0x4, so both can combine.
 */
using System;

namespace Meter_Config.Managers
{
    [Flags]
    public enum MagneticState
    {
        Fixed=0x1,
        Now=0x4
    }
}
