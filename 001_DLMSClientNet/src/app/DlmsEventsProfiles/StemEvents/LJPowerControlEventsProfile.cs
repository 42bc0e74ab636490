using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    /// <summary>
    /// Журнал контроля мощности
    /// </summary>
    public class LJPowerControlEventsProfile : BaseJournalProfile
    {
        /// <summary>
        /// Группы которые входят в журнал
        /// </summary>
        public override List<IGroup> Groups { get; set; } = new List<IGroup>
        {
            new SingleEventGroup(GroupId.ExceedingSpecifiedActivePowerLevelOnIntegrationInterval2,1),
            new SingleEventGroup(GroupId.ExceedingSpecifiedActivePowerLevelAtIntegrationInterval2DuringPeakLoadHours,2),
        };
    }
}
