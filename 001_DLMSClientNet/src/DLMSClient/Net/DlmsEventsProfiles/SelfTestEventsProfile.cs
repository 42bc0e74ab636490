/*
 * Lists the event groups of the self-test journal; each group matches records by a one-byte event
 * code.
 */
using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class SelfTestEventsProfile : BaseJournalProfile
    {
        /// <summary>
        /// Each PairEventGroup receives an id, a first code and description, then a second code and
        /// description. For the hardware blocks the first is the normal state (even code) and the
        /// second the error (odd code), while the two checksum groups put mismatch first and
        /// restoration second. Single groups take their description from GroupIdHelper. The
        /// initializer runs for every instance, so each profile gets its own group objects and
        /// units.
        /// </summary>
        public override List<IGroup> Groups { get; set; } = new List<IGroup>
        {
            new SingleEventGroup(GroupId.MeterInit, 0x01),
            new PairEventGroup(GroupId.MeasuringUnit, 0x03,"Измерительный блок — норма", 0x02, "Измерительный блок — ошибка"),
            new SingleEventGroup(GroupId.ComputingUnit, 0x04),
            new PairEventGroup(GroupId.RealTimeClock, 0x06,"Часы реального времени — норма", 0x05, "Часы реального времени — ошибка"),
            new PairEventGroup(GroupId.PowerUnit, 0x08,"Блок питания — норма", 0x07, "Блок питания — ошибка"),
            new PairEventGroup(GroupId.Display, 0x0A,"Дисплей — норма", 0x09, "Дисплей — ошибка"),
            new PairEventGroup(GroupId.MemmoryUnit, 0x0C,"Блок памяти — норма", 0x0B, "Блок памяти — ошибка"),
            new SingleEventGroup(GroupId.MemmoryAccessUnit, 0x80),
            new SingleEventGroup(GroupId.TemperatureError, 0x81),
            new SingleEventGroup(GroupId.WatchdogMi, 0x82),
            new PairEventGroup(GroupId.CRC, 0x83, "Несоответствие контрольной суммы ВПО платы ПУ", 0x84, "Восстановление соответствия контрольной суммы ВПО платы ПУ"),
            new PairEventGroup(GroupId.CalibrationCRC, 0x87, "Несоответствие контрольной суммы калибровочных коэффициентов", 0x88, "Восстановление соответствия контрольной суммы калибровочных коэффициентов"),
        };
    }
}
