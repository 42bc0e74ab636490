/*
 * Defines the amperage journal as eleven start/end event pairs plus one single neutral-break
 * event. The pairs cover per-phase export, current imbalance, the overall maximum-current
 * threshold, current without voltage per phase, and per-phase overcurrent. Each pair takes a start
 * number and the next number as its end, each with a Russian description that is passed along as
 * written.
 */
using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class AmperageEventsProfile : BaseJournalProfile
    {
        /// <summary>
        /// In every pair the start number is odd and the end number is the next even one. No group
        /// here uses 7 to 12, 15 or 16.
        /// </summary>
        public override List<IGroup> Groups { get; set; } = new List<IGroup>()
        {
            new PairEventGroup(GroupId.PhaseAExport, 1, "Фаза А - экспорт начало", 2, "Фаза А - экспорт окончание"),
            new PairEventGroup(GroupId.PhaseBExport, 3, "Фаза В - экспорт начало", 4, "Фаза В - экспорт окончание"),
            new PairEventGroup(GroupId.PhaseCExport, 5, "Фаза С - экспорт начало", 6, "Фаза С - экспорт окончание"),
            new PairEventGroup(GroupId.CurrentImbalance, 13, "Разбаланс токов - начало", 14, "Разбаланс токов - окончание"),
            new PairEventGroup(GroupId.ExceedingMaximumCurrentThreshold, 17, "Превышение порога максимального тока - начало", 18, "Превышение порога максимального  тока - окончание"),
            new PairEventGroup(GroupId.PhaseACurrentInAbsenceOfVoltage, 19, "Фаза А - наличие тока при отсутствии напряжения начало", 20, "Фаза А - наличие тока при отсутствии напряжения окончание"),
            new PairEventGroup(GroupId.PhaseBCurrentInAbsenceOfVoltage, 21, "Фаза В - наличие тока при отсутствии напряжения начало", 22, "Фаза В - наличие тока при отсутствии напряжения окончание"),
            new PairEventGroup(GroupId.PhaseCCurrentInAbsenceOfVoltage, 23, "Фаза С - наличие тока при отсутствии напряжения начало", 24, "Фаза С - наличие тока при отсутствии напряжения окончание"),
            new PairEventGroup(GroupId.PhaseAOvercurrentThresholdExceeded, 25, "Фаза А - превышение порога максимального тока начало", 26, "Фаза А - превышение порога максимального тока окончание"),
            new PairEventGroup(GroupId.PhaseBOvercurrentThresholdExceeded, 27, "Фаза В - превышение порога максимального тока начало", 28, "Фаза В - превышение порога максимального тока окончание"),
            new PairEventGroup(GroupId.PhaseCOvercurrentThresholdExceeded, 29, "Фаза С - превышение порога максимального тока начало", 30, "Фаза С - превышение порога максимального тока окончание"),
            new SingleEventGroup(GroupId.NeutralBreak, 31)
        };
    }
}
