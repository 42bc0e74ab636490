/*
 * Describes the power events journal as a fixed list of event groups, each keyed by a GroupId. A
 * pair group joins two event codes, each with its own text, and a single group wraps one code.
 */
using DLMSClient.Net.DlmsEventsProfiles;
using System.Collections.Generic;

namespace DLMSClient.Net.MeterVariants.StemProfiles
{
    /// <summary>
    /// Overrides only the group list, so all other behaviour comes from BaseJournalProfile.
    /// </summary>
    public class StemPowerEventsProfile : BaseJournalProfile
    {
        /// <summary>
        /// The initializer builds a fresh list for each instance, so replacing or changing one
        /// instance's Groups through its public setter leaves other instances unchanged. The
        /// thirteen groups follow the enum order from MeterPower to MainPower.
        /// </summary>
        public override List<IGroup> Groups { get; set; } = new List<IGroup>
        {
            new PairEventGroup(GroupId.MeterPower, 2, "Включение питания счетчика", 1, "Выключение питания счетчика"),
            new PairEventGroup(GroupId.RemoteLoadStatusChange, 4, "Включение абонента дистанционное", 3, "Выключение абонента дистанционное"),
            new SingleEventGroup(GroupId.GettingPermissionToEnableSubscriber, 5),
            new PairEventGroup(GroupId.RelayStateChangeBySubscriber, 7, "Включение реле нагрузки абонентом", 6, "Выключение реле нагрузки абонентом"),
            new SingleEventGroup(GroupId.ShutdownLocalOverPowerLimit, 8),
            new SingleEventGroup(GroupId.LocalOvercurrentShutdown, 9),
            new SingleEventGroup(GroupId.ShutdownLocalWhenExposedToMagnetic, 10),
            new PairEventGroup(GroupId.ChangeInLoadStateByThresholdVoltage, 11, "Выключение локальное по превышению напряжения", 12, "Включение локальное при возвращение напряжения в норму"),
            new SingleEventGroup(GroupId.ShutdownLocalByPresenceOfCurrentInTheAbsenceOfVoltage, 13),
            new SingleEventGroup(GroupId.ShutdownLocalByCurrentImbalance, 14),
            new SingleEventGroup(GroupId.ShutdownLocalTemperature, 15),
            new PairEventGroup(GroupId.ReservePower, 16, "Включение резервного питания", 17, "Отключение резервного питания"),
            new PairEventGroup(GroupId.MainPower, 128, "Включение основного питания", 129, "Отключение основного питания"),
        };
    }
}
