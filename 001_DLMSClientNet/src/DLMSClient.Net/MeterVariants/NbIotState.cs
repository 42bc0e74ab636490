/*
 * Enumerates the NB-IoT modem stages as byte-backed codes, numbered from 0 through 7.
 */
namespace DLMSClient.Net.MeterVariants
{
    
    public enum NbIotState : byte
    {
        WaitStart = 0,
        SetLowPassword = 1,
        SetHighPassword = 2,
        WaitDlmsContextInit = 3,
        RequestNetworkRegistrationStatus = 4,
        StateIdle = 5,
        ParameterConfiguration = 6,
        StateEnd = 7
    }

}
