using System.Collections.Generic;
using DLMSClient.Net.MeterVariants.StemProfiles;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    /// <summary>
    /// Журнал качества сети(расчетный период)
    /// </summary>
    public class NRTSLJNetworkQualityForBillingPeriodEventsProfile : BaseJournalProfile
    {
        /// <summary>
        /// Группы которые входят в журнал
        /// </summary>
        public override List<IGroup> Groups { get; set; } = new List<IGroup>
        {
			new NRTSLJNetworkQualityEventGroup(GroupId.NetworkQualityBits),
        };
    }
}
