/*
 * Describes the voltage event journal as pair groups, each matching records by event code.
 */
using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class VoltageEventsProfile : BaseJournalProfile
    {
        /// <summary>
        /// Fourteen pairs use the consecutive codes 0x01 to 0x1C. In each pair the odd code opens
        /// the condition (interruption, start of high or low voltage, unbalance, wrong phase
        /// sequence), and the following even code closes it (restoration or end). Phase-specific
        /// groups come in A, B, C order. The list is created per instance, so units stored in one
        /// profile's groups are not shared with another's.
        /// </summary>
        public override List<IGroup> Groups { get; set; } = new List<IGroup>
        {
            new PairEventGroup(GroupId.VoltageInterruptionPhaseA, 0x01, "Прерывание напряжения фазы А", 0x02, "Восстановление напряжения фазы А"),
            new PairEventGroup(GroupId.VoltageInterruptionPhaseB, 0x03, "Прерывание напряжения фазы В", 0x04, "Восстановление напряжения фазы В"),
            new PairEventGroup(GroupId.VoltageInterruptionPhaseC, 0x05, "Прерывание напряжения фазы С", 0x06, "Восстановление напряжения фазы С"),
            new PairEventGroup(GroupId.HighVoltage, 0x07, "Высокое напряжение начало", 0x08, "Высокое напряжение конец"),
            new PairEventGroup(GroupId.LowVoltage, 0x09, "Низкое напряжение начало", 0x0A, "Низкое напряжение конец"),
            new PairEventGroup(GroupId.ExcessVoltageUnbalanceFactorInReverseOrder, 0x0B, "Превышение коэффициента несимметрии напряжений по обратной последовательности начало", 0x0C, "Превышение коэффициента несимметрии напряжений по обратной последовательности конец"),
            new PairEventGroup(GroupId.HighVoltagePhaseA, 0x0D, "Высокое напряжение фазы А начало", 0x0E, "Высокое напряжение фазы А конец"),
            new PairEventGroup(GroupId.HighVoltagePhaseB, 0x0F, "Высокое напряжение фазы В начало", 0x10, "Высокое напряжение фазы В конец"),
            new PairEventGroup(GroupId.HighVoltagePhaseC, 0x11, "Высокое напряжение фазы С начало", 0x12, "Высокое напряжение фазы С конец"),
            new PairEventGroup(GroupId.LowVoltagePhaseA, 0x13, "Низкое напряжение фазы А начало", 0x14, "Низкое напряжение фазы А конец"),
            new PairEventGroup(GroupId.LowVoltagePhaseB, 0x15, "Низкое напряжение фазы В начало", 0x16, "Низкое напряжение фазы В конец"),
            new PairEventGroup(GroupId.LowVoltagePhaseC, 0x17, "Низкое напряжение фазы С начало", 0x18, "Низкое напряжение фазы С конец"),
            new PairEventGroup(GroupId.WrongPhaseSequence, 0x19, "Неправильная последовательность фаз начало", 0x1A, "Неправильная последовательность фаз конец"),
            new PairEventGroup(GroupId.VoltageInterruption, 0x1B, "Прерывание напряжения", 0x1C, "Восстановление напряжения"),
        };
    }
}
