/*
 * Declares which event codes the network-quality journal holds and how they are grouped. Frequency
 * events are single codes. Voltage-deviation, per-phase threshold, phase-rotation and
 * energy-export events each pair a start code with an end code, and each paired code carries its
 * own text.
 */
using System.Collections.Generic;

namespace DLMSClient.Net.MeterVariants.StemProfiles
{
    using DLMSClient.Net.DlmsEventsProfiles;

    /// <summary>
    /// Holds no logic of its own beyond the group list it sets on the base profile.
    /// </summary>
    public class StemNetworkQualityEventsProfile: BaseJournalProfile
    {
        /// <summary>
        /// The property initializer runs per instance, so each profile gets fresh group objects,
        /// and the setter lets callers replace the list. Pair arguments are the group id, then the
        /// first code and its text, then the second code and its text. The per-phase, rotation and
        /// export pairs use consecutive codes, an even start followed by the next odd end, from
        /// 140/141 up to 160/161. Voltage deviation instead lists code 8 with the deviation text
        /// and code 1 with the return text. Single groups give only an id and a code, so no text
        /// for them is set in this list.
        /// </summary>
        public override List<IGroup> Groups { get; set; } = new List<IGroup>()
        {
            new PairEventGroup(GroupId.VoltageDeviation, 8,"Отклонение напряжения более чем на  10%",1, "Возврат после отклонения напряжения более чем на 10%"),
            new SingleEventGroup(GroupId.FrequencyReductionOfMoreThanZeroPointFour, 16),
            new SingleEventGroup(GroupId.FrequencyReductionOfMoreThanZeroPointTwo, 32),
            new SingleEventGroup(GroupId.FrequencyIncreaseOfMoreThanZeroPointTwo, 64),
            new SingleEventGroup(GroupId.FrequencyIncreaseOfMoreThanZeroPointFour, 128),
            new SingleEventGroup(GroupId.ReturnAfterFrequencyDeviationZeroPointTwo, 129),
            new SingleEventGroup(GroupId.ReturnAfterFrequencyDeviationZeroPointFour, 130),
            new PairEventGroup(GroupId.PhaseAPositiveDeviationTenProcent,140,"Положительное отклонение фаза А на 10 мин. интервале начало порога 10%",141,
                "Положительное отклонение фаза А на 10 мин. интервале окончание порога 10%"),
            new PairEventGroup(GroupId.PhaseBPositiveDeviationTenProcent,142,"Положительное отклонение фаза B на 10 мин. интервале начало порога 10%",143,
                "Положительное отклонение фаза B на 10 мин. интервале окончание порога 10%"),
            new PairEventGroup(GroupId.PhaseCPositiveDeviationTenProcent,144,"Положительное отклонение фаза C на 10 мин. интервале начало порога 10%",145,
                "Положительное отклонение фаза C на 10 мин. интервале окончание порога 10%"),
            new PairEventGroup(GroupId.PhaseANegativeDeviationTenProcent,146,"Отрицательное отклонение фаза А на 10 мин. интервале начало порога 10%",147,
                "Отрицательное отклонение фаза А на 10 мин. интервале окончание порога 10%"),
            new PairEventGroup(GroupId.PhaseBNegativeDeviationTenProcent,148,"Отрицательное отклонение фаза B на 10 мин. интервале начало порога 10%",149,
                "Отрицательное отклонение фаза B на 10 мин. интервале окончание порога 10%"),
            new PairEventGroup(GroupId.PhaseCNegativeDeviationTenProcent,150,"Отрицательное отклонение фаза C на 10 мин. интервале начало порога 10%",151,
                "Отрицательное отклонение фаза C на 10 мин. интервале окончание порога 10%"),
            new PairEventGroup(GroupId.PhaseAPositiveDeviationTwentyProcent,152,"Положительное отклонение фаза А на 10 мин. интервале начало порога 20%",153,
                "Положительное отклонение фаза А на 10 мин. интервале окончание порога 20%"),
            new PairEventGroup(GroupId.PhaseBPositiveDeviationTwentyProcent,154,"Положительное отклонение фаза B на 10 мин. интервале начало порога 20%",155,
                "Положительное отклонение фаза B на 10 мин. интервале окончание порога 20%"),
            new PairEventGroup(GroupId.PhaseCPositiveDeviationTwentyProcent,156,"Положительное отклонение фаза C на 10 мин. интервале начало порога 20%",157,
                "Положительное отклонение фаза C на 10 мин. интервале окончание порога 20%"),
            new PairEventGroup(GroupId.PhaseRotationDisruption,158,"Нарушение чередования фаз - начало",159,
                "Нарушение чередования фаз - окончание"),
            new PairEventGroup(GroupId.ActiveEnergyExport,160,"Экспорт активной энергии на периоде усреднения 10 сек начало",161,
                "Экспорт активной энергии на периоде усреднения 10 сек окончание")
        };
    }
}
