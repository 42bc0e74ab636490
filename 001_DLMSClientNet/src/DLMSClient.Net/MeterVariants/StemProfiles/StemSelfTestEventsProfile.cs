/*
 * Lists the self-test journal's events. One-off events such as init and update results are single
 * codes. Units that report both a normal and an error state are pairs, as are the checksum
 * mismatch-and-restore events.
 */
using System.Collections.Generic;

namespace DLMSClient.Net.MeterVariants.StemProfiles
{
    using DLMSClient.Net.DlmsEventsProfiles;

    public class StemSelfTestEventsProfile: BaseJournalProfile
    {
        /// <summary>
        /// Unlike the other journals, the unit pairs give the normal code first and the lower error
        /// code second, for example measuring unit 3 then 2 and display 10 then 9. The checksum
        /// pairs go from low to high: 131/132 and 135/136.
        /// </summary>
        public override List<IGroup> Groups { get; set; } = new List<IGroup>()
        {
            new SingleEventGroup(GroupId.MeterInit,1),
            new PairEventGroup(GroupId.MeasuringUnit,3,"Измерительный блок — норма",2, "Измерительный блок — ошибка"),
            new SingleEventGroup(GroupId.ComputingUnit,4),
            new PairEventGroup(GroupId.RealTimeClock,6,"Часы реального времени — норма",5, "Часы реального времени — ошибка"),
            new PairEventGroup(GroupId.PowerUnit,8,"Блок питания — норма",7, "Блок питания — ошибка"),
            new PairEventGroup(GroupId.Display,10,"Дисплей — норма",9, "Дисплей — ошибка"),
            new PairEventGroup(GroupId.MemmoryUnit,12,"Блок памяти — норма",11, "Блок памяти — ошибка"),
            new SingleEventGroup(GroupId.MemmoryAccessUnit,128),
            new SingleEventGroup(GroupId.TemperatureError,129),
            new SingleEventGroup(GroupId.WatchdogMi,130),
            new PairEventGroup(GroupId.CRC,131, "Несоответствие контрольной суммы ВПО платы ПУ", 132,
                "Восстановление соответствия контрольной суммы ВПО платы ПУ"),
            new PairEventGroup(GroupId.CalibrationCRC,135, "Несоответствие контрольной суммы калибровочных коэффициентов", 136,
                "Восстановление соответствия контрольной суммы калибровочных коэффициентов"),
            new SingleEventGroup(GroupId.FailUpdatePu,137),
            new SingleEventGroup(GroupId.OkUpdatePu,138),

        };
    }
}
