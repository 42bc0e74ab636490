using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    /// <summary>
    /// Журнал управления блокировщиком реле нагрузки
    /// </summary>
    public class NRTSLJLoadRelayBlockerEventsProfile : BaseJournalProfile
    {
        /// <summary>
        /// Группы которые входят в журнал
        /// </summary>
        public override List<IGroup> Groups { get; set; } = new List<IGroup>
        {
            new SingleEventGroup(GroupId.RelayBLockOff, 0),
            new SingleEventGroup(GroupId.RelayBlockOn, 1),
        };
    }
}
