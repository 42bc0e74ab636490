/*
 * Lists the self-test journal: one single event for meter initialisation and nine PairEventGroups.
 * Each pair joins a normal code and an error code for one hardware block, and codes 1 to 19 each
 * appear once.
 */
using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class LJSelfTestEventsProfile : BaseJournalProfile
    {
        /// <summary>
        /// Which code of a pair comes first varies. MeasuringUnit gives normal code 3 before error
        /// code 2, while ComputingUnit gives error code 4 before normal code 19.
        /// </summary>
        public override List<IGroup> Groups { get; set; } = new List<IGroup>()
        {
            new SingleEventGroup(GroupId.MeterInit, 1),
            new PairEventGroup(GroupId.MeasuringUnit, 3, "Измерительный блок — норма",
            2, "Измерительный блок — ошибка"),
            new PairEventGroup(GroupId.ComputingUnit, 4, "Вычислительный блок — ошибка",
            19, "Вычислительный блок — норма"),
            new PairEventGroup(GroupId.RealTimeClock, 6, "Часы реального времени — норма",
            5, "Часы реального времени — ошибка"),
            new PairEventGroup(GroupId.PowerUnit, 8, "Блок питания — норма",
            7, "Блок питания — ошибка"),
            new PairEventGroup(GroupId.Display, 10, "Дисплей — норма",
            9, "Дисплей — ошибка"),
            new PairEventGroup(GroupId.MemmoryUnit, 12, "Блок памяти — норма",
            11, "Блок памяти — ошибка"),
            new PairEventGroup(GroupId.ProgrammMemmoryUnit, 13, "Блок памяти программ — ошибка",
            14, "Блок памяти программ — норма"),
            new PairEventGroup(GroupId.CoreClockSystem, 15, "Система тактирования ядра — ошибка",
            16, "Система тактирования ядра — норма"),
            new PairEventGroup(GroupId.ClockTimingSystem, 17, "Система тактирования часов — ошибка",
            18, "Система тактирования часов — норма"),
        };
    }
}
