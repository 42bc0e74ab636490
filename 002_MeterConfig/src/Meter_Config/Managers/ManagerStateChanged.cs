/*
 * Carries one boolean status, set at construction and writable afterwards, describing a manager
 * state change.
 */
namespace Meter_Config.Managers
{
    public class ManagerStateChanged
    {
        public ManagerStateChanged(bool status)
        {
            Status = status;
        }
        public bool Status { get; set; }
    }
}
