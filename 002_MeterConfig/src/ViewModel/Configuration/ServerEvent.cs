/*
 * Three server wait events: stop by user, stop by server, and start.
 */
namespace Meter_Config.ViewModel
{
    public enum ServerEvent
    {
        ServerWaitStopUser,
        ServerWaitStopServer,
        ServerWaitStart
    }
}
