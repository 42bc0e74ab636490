/*
 * Declares the power journal as a fixed table of event groups. Each PairEventGroup joins two event
 * codes with their own texts, such as a relay switching off and back on, and each SingleEventGroup
 * holds one code. Codes 1 to 29 each appear exactly once across the list.
 */
using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class LJPowerEventsProfile : BaseJournalProfile
    {
        /// <summary>
        /// Arguments go code, text, code, text, and the order is not always on then off. MeterPower
        /// lists power-on code 2 first and power-off code 1 second, while
        /// ShutdownLocalOverPowerLimit lists shutdown code 8 first and its re-enable code 20
        /// second. Keep each code beside its own text when editing.
        /// </summary>
        public override List<IGroup> Groups { get; set; } = new List<IGroup>()
        {
            new PairEventGroup(GroupId.MeterPower, 2, "Включение питания счетчика",
            1, "Выключение питания счетчика"),
            new PairEventGroup(GroupId.RemoteLoadStatusChange, 4, "Включение абонента дистанционное",
            3, "Выключение абонента дистанционное"),
            new SingleEventGroup(GroupId.GettingPermissionToEnableSubscriber, 5),
            new PairEventGroup(GroupId.RelayStateChangeBySubscriber, 7, "Включение реле нагрузки абонентом",
            6, "Выключение реле нагрузки абонентом"),
            new PairEventGroup(GroupId.ShutdownLocalOverPowerLimit, 8, "Выключение локальное по превышению лимита активной мощности",
            20, "Включение реле после выключения по причине превышения активной мощности"),
            new PairEventGroup(GroupId.LocalOvercurrentShutdown, 9, "Выключение локальное по превышению максимального тока",
            21, "Включение реле после выключения по причине превышения тока"),
            new PairEventGroup(GroupId.ShutdownLocalWhenExposedToMagnetic, 10, "Выключение локальное при воздействии магнитного поля",
            24, "Включение реле после возвращения магнитного поля  в норму"),
            new PairEventGroup(GroupId.ChangeInLoadStateByThresholdVoltage, 11, "Выключение локальное по превышению напряжения",
            12, "Включение локальное при возвращение напряжения в норму"),
            new SingleEventGroup(GroupId.ShutdownLocalByPresenceOfCurrentInTheAbsenceOfVoltage, 13),
            new PairEventGroup(GroupId.ShutdownLocalByCurrentImbalance, 14, "Выключение локальное по небалансу токов",
            22, "Включение реле после выключения по причине превышения небаланса токов"),
            new PairEventGroup(GroupId.ShutdownLocalTemperature, 15, "Выключение локальное по температуре",
            23, "Включение реле после возвращения температуры в норму"),
            new PairEventGroup(GroupId.ReservePower, 16, "Включение резервного питания",
            17, "Отключение резервного питания"),
            new SingleEventGroup(GroupId.ShuttingDownLocalOpeningOfTheDeviceOrOpeningTerminalCover, 18),
            new SingleEventGroup(GroupId.SwitchingOffRelayWhenElectricityTariffLimitsAreExceeded, 19),
            new PairEventGroup(GroupId.PowerControlRelayThroughArbiter, 25, "Выключение реле через арбитр",
            26, "Включение реле через арбитр"),
            new PairEventGroup(GroupId.PowerControlRelayByPhysicalBlocker, 27, "Включение реле через физический блокиратор",
            28, "Выключение реле через физический блокиратор"),
            new SingleEventGroup(GroupId.FullPowerOff, 29)
        };
    }
}
