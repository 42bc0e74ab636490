using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    /// <summary>
    /// Журнал входов/выходов нартиса Однофазный
    /// </summary>
    public class InputOutputGarlaniaSinglePhaseEventsProfile : BaseJournalProfile
    {
        /// <summary>
        /// Группы которые входят в журнал
        /// </summary>
        public override List<IGroup> Groups { get; set; } = new List<IGroup>
        {
            //Режим импульсных выходов
            new GarlaniaSinglePhaseImpulseInputEventGroup(GroupId.ImpulseOutputMode),
        };

    }
}
