using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    /// <summary>
    /// Журнал входов/выходов нартиса
    /// </summary>
    public class InputOutputGarlaniaEventsProfile : BaseJournalProfile
    {
        /// <summary>
        /// Группы которые входят в журнал
        /// </summary>
        public override List<IGroup> Groups { get; set; } = new List<IGroup>
        {
            //Режим импульсных выходов
            new GarlaniaImpulseInputEventGroup(GroupId.ImpulseOutputMode),
        };

    }
}
