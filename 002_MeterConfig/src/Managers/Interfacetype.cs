/*
 * Two six-member enums naming link channels, one general interface list and one for the protocol
 * manager.
 */
namespace Meter_Config.Managers
{
    public enum Interfacetype
    {
        RsOne,
        RsTwo,
        Opto,
        TcpOne,
        TcpTwo,
        Gsm
    }

    public enum ProtocolManagerInterface
    {
        RS1,
        RS2,
        Opto,
        Eth1,
        Eth2,
        Gsm
    }
}
