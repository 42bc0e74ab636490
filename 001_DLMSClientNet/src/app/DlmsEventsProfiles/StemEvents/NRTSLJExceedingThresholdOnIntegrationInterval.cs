using System.Collections.Generic;
using DLMSClient.Net.MeterVariants.StemProfiles;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    /// <summary>
    /// Журнал Превышение порога на интервале интегрирования
    /// </summary>
    public class NRTSLJExceedingThresholdOnIntegrationInterval : BaseJournalProfile
    {
        /// <summary>
        /// Группы которые входят в журнал
        /// </summary>
        public override List<IGroup> Groups { get; set; } = new List<IGroup>
        {
            //Случай максимального значения мощности
			new NRTSLJExceedingTgThresholdOnIntegrationIntervalEventGroup(GroupId.PowerCoeffMaxValueOnIntegrationInterval2)
		};
    }
}
