/*
 * Declares the current-related journal profile as a fixed list of event groups. Most entries pair
 * a start code with an end code and give a label for each. NeutralBreak is the one entry that is
 * matched on a single code, 31. The codes run from 1 to 38 with gaps, so codes such as 7–12 or
 * 32–36 fall into no group in this list.
 */
using DLMSClient.Net.DlmsEventsProfiles;
using System.Collections.Generic;

namespace DLMSClient.Net.MeterVariants.StemProfiles
{
    // Профиль ТОКИ
    public class StemAmperageEventsProfile : BaseJournalProfile
    {
        /// <summary>
        /// The property initializer runs for each profile instance, so every instance gets its own
        /// new group objects. Assigning Groups replaces the whole list. Within each pair the odd
        /// code opens the event and the next even code closes it, and the two label strings are
        /// passed in the same order.
        /// </summary>
        public override List<IGroup> Groups { get; set; } = new List<IGroup>()
        {
            /* 1  , 2   */ new PairEventGroup(GroupId.PhaseAExport, 1, "Фаза А - экспорт начало", 2, "Фаза А - экспорт окончание"),
            /* 3  , 4   */ new PairEventGroup(GroupId.PhaseBExport, 3, "Фаза В - экспорт начало", 4, "Фаза В - экспорт окончание"),
            /* 5  , 6   */ new PairEventGroup(GroupId.PhaseCExport, 5, "Фаза С - экспорт начало", 6, "Фаза С - экспорт окончание"),
            /* 13 , 14  */ new PairEventGroup(GroupId.CurrentImbalance, 13, "Разбаланс токов - начало", 14, "Разбаланс токов - окончание"),
            /* 17 , 18  */ new PairEventGroup(GroupId.ExceedingMaximumCurrentThreshold, 17, "Превышение порога максимального тока - начало", 18, "Превышение порога максимального  тока - окончание"),
            /* 19 , 20  */ new PairEventGroup(GroupId.PhaseACurrentInAbsenceOfVoltage, 19, "Фаза А - наличие тока при отсутствии напряжения начало", 20, "Фаза А - наличие тока при отсутствии напряжения окончание"),
            /* 21 , 22  */ new PairEventGroup(GroupId.PhaseBCurrentInAbsenceOfVoltage, 21, "Фаза В - наличие тока при отсутствии напряжения начало", 22, "Фаза В - наличие тока при отсутствии напряжения окончание"),
            /* 23 , 24  */ new PairEventGroup(GroupId.PhaseCCurrentInAbsenceOfVoltage, 23, "Фаза С - наличие тока при отсутствии напряжения начало", 24, "Фаза С - наличие тока при отсутствии напряжения окончание"),
            /* 25 , 26  */ new PairEventGroup(GroupId.PhaseAOvercurrentThresholdExceeded, 25, "Фаза А - превышение порога максимального тока начало", 26, "Фаза А - превышение порога максимального тока окончание"),
            /* 27 , 28  */ new PairEventGroup(GroupId.PhaseBOvercurrentThresholdExceeded, 27, "Фаза В - превышение порога максимального тока начало", 28, "Фаза В - превышение порога максимального тока окончание"),
            /* 29 , 30  */ new PairEventGroup(GroupId.PhaseCOvercurrentThresholdExceeded, 29, "Фаза С - превышение порога максимального тока начало", 30, "Фаза С - превышение порога максимального тока окончание"),
            /* 31       */ new SingleEventGroup(GroupId.NeutralBreak, 31),
            /* 37 , 38  */ new PairEventGroup(GroupId.PresenceOfCurrentWhenRelayIsSwitchedOff, 37, "Наличие тока при выключенном реле нагрузки – начало", 38, "Наличие тока при выключенном реле нагрузки – окончание"),
        };
    }
}
