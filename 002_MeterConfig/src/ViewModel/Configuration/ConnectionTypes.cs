/*
 * Serializable enum of five connection kinds; ConnectionOpto is zero, the default.
 */
using System;

namespace Meter_Config.ViewModel
{
    [Serializable]
    public enum ConnectionTypes
    {
        ConnectionOpto,
        ConnectionRS,
        ConnectionGSM,
        ConnectionTCP,
        ConnectionRF433
    }
}
