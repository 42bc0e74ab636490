using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    /// <summary>
    /// Журнал корректировок
    /// </summary>
    public class NRTSLJCorrectionEventsProfile : BaseJournalProfile
    {
        /// <summary>
        /// Группы которые входят в журнал
        /// </summary>
        public override List<IGroup> Groups { get; set; } = new List<IGroup>
        {
            //Изменение скорости 1 RS(только для возможности просмотра)			
            new LJCommunicationSingleEventGroup(GroupId.SpeedChangedFirstRS, 1),
        //Изменение скорости 2 RS(только для возможности просмотра)			
            new LJCommunicationSingleEventGroup(GroupId.SpeedChangedSecondRS, 2),
        //Изменение времени			
            new LJCommunicationSingleEventGroup(GroupId.TimeChanged, 3),
        //Изменение в коде летнего/зимнего времени			
            new LJCommunicationSingleEventGroup(GroupId.SummerTimeChanged, 4),
        //Изменение профиля сезона			
            new LJCommunicationSingleEventGroup(GroupId.SeasonProfileChanged, 5),
        //Изменение текущего графика			
            new LJCommunicationSingleEventGroup(GroupId.WeekProfileChanged, 6),
        //Изменение графика по дням			
            new LJCommunicationSingleEventGroup(GroupId.DayProfileChanged, 7),
        //Изменение даты активации расписания (сезонного расписания)			
            new LJCommunicationSingleEventGroup(GroupId.ScheduleActivationDateChanged, 8),
        //Активация расписания			
            new LJCommunicationSingleEventGroup(GroupId.ScheduleActivation, 9),
        //Изменение расчетного дня			
            new LJCommunicationSingleEventGroup(GroupId.SettlementDayChanged, 10),
        //Изменение полугодовых режимов индикации			
            new LJCommunicationSingleEventGroup(GroupId.IndicationModeChanged, 11),
            //Изменение режима авто-переключения индикации			
            new LJCommunicationSingleEventGroup(GroupId.IndicationAutoswitchChanged, 12),
        //Изменение пароля на низком уровне доступа(1)			
            new LJCommunicationSingleEventGroup(GroupId.LowPasswordChanged, 13),
        //Изменение пароля на высоком уровне доступа(2)			
            new LJCommunicationSingleEventGroup(GroupId.HighPasswordChanged, 14),
        //Изменение данных мест съема информации			
            new LJCommunicationSingleEventGroup(GroupId.MeterPointDataChanged, 15),
        //Изменение коэффициента трансформации по току			
            new LJCommunicationSingleEventGroup(GroupId.CurrentTransformationRatioChanged, 16),
        //Изменение коэффициента трансформации по напряжению			
            new LJCommunicationSingleEventGroup(GroupId.VoltageTransformationRatioChanged, 17),
        //Изменение параметров линии для вычисления потерь в ЛЭП			
            new LJCommunicationSingleEventGroup(GroupId.ChangingLineParametersToCalculateLossesInPowerLines, 18),
        //Изменение лимита мощности для отключения			
            new LJCommunicationSingleEventGroup(GroupId.ChangePowerLimitToDisable, 19),
        //Изменение временного интервала отключения			
            new LJCommunicationSingleEventGroup(GroupId.ChangingPowerOffTimeInterval, 20),
        //Изменение временного интервала  для отключения за превышение максимально допустимого тока			
            new LJCommunicationSingleEventGroup(GroupId.ChangeTimeIntervalForShutdownForExceedingMaximumCurrent, 21),
        //Изменение временного интервала для отключения за превышение потенциалом максимально допустимого			
            new LJCommunicationSingleEventGroup(GroupId.ChangeTimeIntervalForShutdownForExceedingMaximumVoltage, 22),
        //Изменение временного интервала для отключения за наличие магнитного поля			
            new LJCommunicationSingleEventGroup(GroupId.ChangeTimeIntervalForShutdownForExceedingMagneticField, 23),
        //Изменение порога для фиксации пропадания напряжения			
            new LJCommunicationSingleEventGroup(GroupId.ChangingThresholdForFixingBreakInPower, 24),
        //Изменение порога для фиксации всплеска напряжения			
            new LJCommunicationSingleEventGroup(GroupId.ChangeThresholdForFixingSurge, 25),
        //Изменение порога для фиксации провала напряжения			
            new LJCommunicationSingleEventGroup(GroupId.ChangeThresholdForFixingVoltageDip, 26),
        //Изменение порога для фиксации превышения tg			
            new LJCommunicationSingleEventGroup(GroupId.ChangeThresholdForFixingExcessTangent, 27),
        //Изменение порога для фиксации фактора несимметрии напряжения			
            new LJCommunicationSingleEventGroup(GroupId.ChangeThresholdForFixingStressUnbalanceFactor, 28),
        //Изменение согласованного напряжения			
            new LJCommunicationSingleEventGroup(GroupId.ChangeinMatchedVoltage, 29),
        //Изменение интервала интегрирования профиля максимумов мощности			
            new LJCommunicationSingleEventGroup(GroupId.ChangingPeakPowerIntegrationInterval, 30),
        //Изменение периода съема профиля1(мин)			
            new LJCommunicationSingleEventGroup(GroupId.ChangeOfProfileCapturePeriodFirst, 31),
        //Изменение периода съема профиля2(час)			
            new LJCommunicationSingleEventGroup(GroupId.ChangeOfProfileCapturePeriodSecond, 32),
        //Изменение режма подсветки ЖКИ			
            new LJCommunicationSingleEventGroup(GroupId.ChangeLCDBacklightMode, 33),
        //Изменение режима телемеханики			
            new LJCommunicationSingleEventGroup(GroupId.ChangeTelemetryMode, 34),
        //Очистка профиля: Пропадания напряжения(месяц)			
            new LJCommunicationSingleEventGroup(GroupId.ClearMonthProfile, 35),
        //Очистка профиля: Пропадания напряжения(сутки)			
            new LJCommunicationSingleEventGroup(GroupId.ClearDayProfile, 36),
        //Очистка профиля: напряжение			
            new LJCommunicationSingleEventGroup(GroupId.ClearVoltageProfile, 37),
        //Очистка профиля: токовые события			
            new LJCommunicationSingleEventGroup(GroupId.ClearCurrentEventProfile, 38),
        //Очистка профиля: состояние мощности			
            new LJCommunicationSingleEventGroup(GroupId.ClearPowerProfile, 39),
        //Очистка профиля: внешние воздействия			
            new LJCommunicationSingleEventGroup(GroupId.ClearExternalInfluenceProfile, 40),
        //Очистка профиля: состояние соединения			
            new LJCommunicationSingleEventGroup(GroupId.ClearConnectionProfile, 41),
        //Очистка профиля: тип доступа устройства			
            new LJCommunicationSingleEventGroup(GroupId.ClearAccessProfile, 42),
        //Очистка профиля: Качество сети			
            new LJCommunicationSingleEventGroup(GroupId.ClearNetworkQualityProfile, 43),
        //Очистка профиля: Журнал ТГ			
            new LJCommunicationSingleEventGroup(GroupId.ClearTgProfile, 44),
        //Очистка профиля: Входы/выходы			
            new LJCommunicationSingleEventGroup(GroupId.ClearInputOutputProfile, 45),
        //Очистка первого профиля			
            new LJCommunicationSingleEventGroup(GroupId.ClearFirstProfile, 46),
        //Очистка второго профиля			
            new LJCommunicationSingleEventGroup(GroupId.ClearSecondProfile, 47),
        //Очистка третьего профиля			
            new LJCommunicationSingleEventGroup(GroupId.ClearThirdProfile, 48),
        //Изменен массив тарифицируемых дней			
            new LJCommunicationSingleEventGroup(GroupId.ChangedSpecialDayTable, 49),
        //Изменение режима работы реле нагрузки			
            new LJCommunicationSingleEventGroup(GroupId.RelayControlModeChange, 50),
        //Фиксация показаний в месячном журнале			
            new LJCommunicationSingleEventGroup(GroupId.FixingTestimonyInMonthlyJournal, 51),
        //Изменен режим инициативного выхода			
            new LJCommunicationSingleEventGroup(GroupId.ChangingModeOfInitiativeExit, 52),
        //Изменение ключа шифрования одноадресной команды для низкого уровня конфиденциальности			
            new LJCommunicationSingleEventGroup(GroupId.ChangeUnicastEncryptionKeyForLowPrivacy, 53),
        //Изменение ключа шифрования широковещательной команды для низкого уровня конфиденциальности			
            new LJCommunicationSingleEventGroup(GroupId.ChangeBroadcastEncryptionKeyForLowPrivacy, 54),
        //Изменение ключа шифрования одноадресной команды для высокого уровня конфиденциальности			
            new LJCommunicationSingleEventGroup(GroupId.ChangeUnicastEncryptionKeyForHighPrivacy, 55),
        //Изменение ключа шифрования широковещательной команды для высокого уровня конфиденциальности			
            new LJCommunicationSingleEventGroup(GroupId.ChangeBroadcastEncryptionKeyForHighPrivacy, 56),
        //Изменение ключа аутентификации для высокого уровня конфиденциальности			
            new LJCommunicationSingleEventGroup(GroupId.ChangeAuthenticationKeyForHighPrivacy, 57),
        //Изменен мастер-ключ			
            new LJCommunicationSingleEventGroup(GroupId.MasterKeyChanged, 58),
        //Изменение уровня безопасности для низкого уровня конфиденциальности			
            new LJCommunicationSingleEventGroup(GroupId.SecurityLevelChangeForLowPrivacy, 59),
        //Изменение уровня безопасности для высокого уровня конфиденциальности			
            new LJCommunicationSingleEventGroup(GroupId.SecurityLevelChangeForHighPrivacy, 60),
        //Изменение номера пульта удаленной индикации			
            new LJCommunicationSingleEventGroup(GroupId.ChangeNumberOfRemoteDisplay, 61),
        //Изменен режим учета полной потребленной энергии			
            new LJCommunicationSingleEventGroup(GroupId.ChangeInActiveEnergyMeteringMode, 62),
        //Изменение времени по GPS			
            new LJCommunicationSingleEventGroup(GroupId.ChngedTimeByGPS, 63),
        //Изменение режима отключения при обрыве нуля			
            new LJCommunicationSingleEventGroup(GroupId.ChangeModeOfDisconnectionOnBreakageNeutral, 64),
        //Обновление ПО			
            new LJCommunicationSingleEventGroup(GroupId.UpdateSoftware, 65),
        //Изменение режима отключения при нарушении чередования			
            new LJCommunicationSingleEventGroup(GroupId.ChangeOfModeOfDisconnectionOnInbalance, 66),
        //Изменение режима температурного отключения			
            new LJCommunicationSingleEventGroup(GroupId.ChangeTemperatureOffMode, 67),
        //Корректировка времени			
            new LJCommunicationSingleEventGroup(GroupId.TimeCorrection, 68),
        //Изменение ключа аутентификации на низком уровне безопасности			
            new LJCommunicationSingleEventGroup(GroupId.ChangingAunticationKeyForLowSecurity, 69),
        //Очистка флагов инициативного выхода			
            new LJCommunicationSingleEventGroup(GroupId.ClearingInitiativeExitFlags, 70),
        //Изменен тайм-аут считывания данных при прямом подключении(HDLC)			
            new LJCommunicationSingleEventGroup(GroupId.ChangingTimeoutForHdlcConnection, 71),
        //Изменение часов повышенных нагрузок			
            new LJCommunicationSingleEventGroup(GroupId.ChangingHoursOfHighLoads, 72),
        //Изменение предельного часового количества циклов управления			
            new LJCommunicationSingleEventGroup(GroupId.ChangingMaximumControlHours, 73),
        //Изменение схемы включения			
            new LJCommunicationSingleEventGroup(GroupId.ChangingWiringDiagram, 74),
        //Изменение режима телемеханики 2			
            new LJCommunicationSingleEventGroup(GroupId.ChangingTelemetryMode2, 75),
        //Изменение режима телемеханики 3			
            new LJCommunicationSingleEventGroup(GroupId.ChangingTelemetryMode3, 76),
        //Изменение режима телемеханики 4			
            new LJCommunicationSingleEventGroup(GroupId.ChangingTelemetryMode4, 77),
        //Изменение режима отключения реле при открытии крышки			
            new LJCommunicationSingleEventGroup(GroupId.ChangingDisconnectionModeOfRelayWhenOpeningCover, 78),
        //Изменение настройки активного профиля связи для коммуникационных портов			
            new LJCommunicationSingleEventGroup(GroupId.ChangingActiveCommunicationProfileSettingForCommunicationPorts, 79),
        //Очистка журнала качества сети(расчетный период)			
            new LJCommunicationSingleEventGroup(GroupId.ClearingNetworkQualityLogForBillingPeriod, 80),
        //82	Изменение порогового значения превышения коэффициента реактивной мощности во времени(для всех фаз)			
            new LJCommunicationSingleEventGroup(GroupId.ChangeThresholdValueOverTimeReactivePowerFactorForAllPhases, 82),
        //83	Изменение порогового значения превышения дифференциального тока во времени			
            new LJCommunicationSingleEventGroup(GroupId.ThresholdChangeOverTimeDifferentialCurrent, 83),
        //84	Изменение порогового значения превышения коэффициента асиметрии в обратной последовательности во времени			
            new LJCommunicationSingleEventGroup(GroupId.ThresholdChangeOverTimeCoefficientOfAsymmetryInReverseSequence, 84),
        //85	Изменение adress-а или Baudrate-а(P1)			
            new LJCommunicationSingleEventGroup(GroupId.ChangingAddressOrBaudrateP1, 85),
        //86	Изменение adress-а или Baudrate-а(P4)			
            new LJCommunicationSingleEventGroup(GroupId.ChangeAddressOrBaudrateP4, 86),
        //87	Изменение фильтра сработки реле нагрузки			
            new LJCommunicationSingleEventGroup(GroupId.ChangingLoadRelayTripEventFilter, 87),
        //88	Изменение режима монитора событий реле нагрузки			
            new LJCommunicationSingleEventGroup(GroupId.ChangingLoadRelayEventMonitor, 88),
        //89	Изменение режима работы счетного механизма реле нагрузки			
            new LJCommunicationSingleEventGroup(GroupId.ChangingEnergyMeteringSetting, 89),
        //90	Изменение порога отклонения частоты			
            new LJCommunicationSingleEventGroup(GroupId.ChangingFrequencyDeviationThreshold, 90),
        //91	Изменение порога контроля активной мощности в интервале интегрирования			
            new LJCommunicationSingleEventGroup(GroupId.ChangingThresholdActivePowerControlInIntegrationInterval, 91),
        //92	Изменение порога контроля активной мощности на интервале интегрирования в часы пиковых нагрузок			
            new LJCommunicationSingleEventGroup(GroupId.ChangingThresholdActivePowerControlAtIntegrationIntervalDuringPeakHours, 92),
        //93	Изменение времени фиксации стоп-кадра(мин)			
            new LJCommunicationSingleEventGroup(GroupId.ChangingFreezeFrameTime, 93),
        //94	Монитор событий реле нагрузки			
            new LJCommunicationSingleEventGroup(GroupId.RelayEventMonitor, 94),
        //95	Монитор событий сигнального реле 1			
            new LJCommunicationSingleEventGroup(GroupId.AlarmRelayEventMonitor1, 95),
        //96	Монитор событий сигнального реле 2			
            new LJCommunicationSingleEventGroup(GroupId.AlarmRelayEventMonitor2, 96),
        //97	Монитор событий сигнального реле 3			
            new LJCommunicationSingleEventGroup(GroupId.AlarmRelayEventMonitor3, 97),
        //98	Монитор событий сигнального реле 4			
            new LJCommunicationSingleEventGroup(GroupId.AlarmRelayEventMonitor4, 98),
        //99	Изменение параметров арбитра нагрузки			
            new LJCommunicationSingleEventGroup(GroupId.ModifyingRelayArbiterParameters, 99),
        //100	Изменение параметров арбитра сигнального реле 1			
            new LJCommunicationSingleEventGroup(GroupId.ModifyingAlarmRelayArbiterParameters1, 100),
        //101	Изменение параметров арбитра сигнального реле 2            
            new LJCommunicationSingleEventGroup(GroupId.ModifyingAlarmRelayArbiterParameters2, 101),
        //102	Изменение параметров арбитра сигнального реле 3			
            new LJCommunicationSingleEventGroup(GroupId.ModifyingAlarmRelayArbiterParameters3, 102),
        //103	Изменение параметров арбитра сигнального реле 4			
            new LJCommunicationSingleEventGroup(GroupId.ModifyingAlarmRelayArbiterParameters4, 103),
        //104	Изменение фильтра сработки сигнального реле 1			
            new LJCommunicationSingleEventGroup(GroupId.ChangingAlarmRelayEventFilter1, 104),
        //105	Изменение фильтра сработки сигнального реле 2			
            new LJCommunicationSingleEventGroup(GroupId.ChangingAlarmRelayEventFilter2, 105),
        //106	Изменение фильтра сработки сигнального реле 3			
            new LJCommunicationSingleEventGroup(GroupId.ChangingAlarmRelayEventFilter3, 106),
        //107	Изменение фильтра сработки сигнального реле 4			
            new LJCommunicationSingleEventGroup(GroupId.ChangingAlarmRelayEventFilter4, 107),
        //108	Изменение режима управления сигнальным реле 1			
            new LJCommunicationSingleEventGroup(GroupId.ChangingControlModeOfAlarmRelay1, 108),
        //109	Изменение режима управления сигнальным реле 2			
            new LJCommunicationSingleEventGroup(GroupId.ChangingControlModeOfAlarmRelay2, 109),
        //110	Изменение режима управления сигнальным реле 3         
            new LJCommunicationSingleEventGroup(GroupId.ChangingControlModeOfAlarmRelay3, 110),
        //111	Изменение режима управления сигнальным реле 4     
            new LJCommunicationSingleEventGroup(GroupId.ChangingControlModeOfAlarmRelay4, 111),
        //112	Изменение типа контакта сигнального реле  			
            new LJCommunicationSingleEventGroup(GroupId.ChangeAlarmRelayContactType, 112),
        //113	Изменен тайм-аут TCP/IP-соединения(P1)			
            new LJCommunicationSingleEventGroup(GroupId.ChangeTimeoutTcpConnectionP1, 113),
        //114	Изменен тайм-аут TCP/IP-соединения(P2)			
            new LJCommunicationSingleEventGroup(GroupId.ChangeTimeoutTcpConnectionP2, 114),
        //115	Изменен тайм-аут TCP/IP-соединения(P3)			
            new LJCommunicationSingleEventGroup(GroupId.ChangeTimeoutTcpConnectionP3, 115),
        //116	Изменен тайм-аут TCP/IP-соединения(P4)			
            new LJCommunicationSingleEventGroup(GroupId.ChangeTimeoutTcpConnectionP4, 116),
        //117	Очистка профиля превышения tg на интервалах интегрирования			
            new LJCommunicationSingleEventGroup(GroupId.ClearingTangentExceedingThresholdOnIntegrationIntervalProfile, 117),
        //118	Очистка профиля корректировки времени			
            new LJCommunicationSingleEventGroup(GroupId.ClearingTimeCorrectionProfile, 118),
        //119	Очистка годового профиля			
            new LJCommunicationSingleEventGroup(GroupId.ClearingYearProfile, 119),
        //121	Очистка профиля контроля мощности			
            new LJCommunicationSingleEventGroup(GroupId.ClearingPowerControlProfile, 121),
        //122	Очистка профиля батарей			
            new LJCommunicationSingleEventGroup(GroupId.ClearingBatteriesProfile, 122),
        //123	Очистка профиля блокировщика реле нагрузки			
            new LJCommunicationSingleEventGroup(GroupId.ClearingLoadRelayBlockerControlProfile, 123),
        //124	Очистка профиля мониторинга температуры			
            new LJCommunicationSingleEventGroup(GroupId.ClearingTemperatureMonitoringProfile, 124),
        //125	Очистка журнала отклонения напряжения фазы А			
            new LJCommunicationSingleEventGroup(GroupId.ClearingPhaseAVoltageDeviationLog, 125),
        //126	Очистка журнала отклонения напряжения фазы B			
            new LJCommunicationSingleEventGroup(GroupId.ClearingPhaseBVoltageDeviationLog, 126),
        //127	Очистка журнала отклонения напряжения фазы C			
            new LJCommunicationSingleEventGroup(GroupId.ClearingPhaseCVoltageDeviationLog, 127),
        //128	Очистка журнала отклонения напряжения линейного AB			
            new LJCommunicationSingleEventGroup(GroupId.ClearingABLineVoltageDeviationLog, 128),
        //129	Очистка журнала отклонения напряжения линейного BC			
            new LJCommunicationSingleEventGroup(GroupId.ClearingBCLineVoltageDeviationLog, 129),
        //130	Очистка журнала отклонения напряжения линейного CА			
            new LJCommunicationSingleEventGroup(GroupId.ClearingCALineVoltageDeviationLog, 130),
        //131	Очистка профиля перенапряжений			
            new LJCommunicationSingleEventGroup(GroupId.ClearingOvervoltageProfile, 131),
        //132	Очистка профиля потери напряжения			
            new LJCommunicationSingleEventGroup(GroupId.ClearingVoltageInterruptionProfile, 132),
        //133	Очистка профиля телесигнализации			
            new LJCommunicationSingleEventGroup(GroupId.ClearingTelesignalizationProfile, 133),
        //134	Очистка профиля ошибок сети			
            new LJCommunicationSingleEventGroup(GroupId.ClearingNetworkErrorProfile, 134),
        //135	Изменение порогового значения по нулевой последовательности: Макс.значение			
            new LJCommunicationSingleEventGroup(GroupId.ZeroSequenceThresholdChangeMaximumValue, 135),
        //136	Изменение порогового значения по нулевой последовательности: Событие			
            new LJCommunicationSingleEventGroup(GroupId.ZeroSequenceThresholdChangeEvent, 136),
        //137	Изменение порогового значения по нулевой последовательности: PUSH			
            new LJCommunicationSingleEventGroup(GroupId.ZeroSequenceThresholdChangePUSH, 137),
        //138	Изменение порогового значения низкого напряжения: Макс.значение			
            new LJCommunicationSingleEventGroup(GroupId.VoltageThresholdChangeMinimumValue, 138),
        //139	Изменение порогового значения низкого напряжения: Событие			
            new LJCommunicationSingleEventGroup(GroupId.VoltageThresholdChangeEvent, 139),
        //140	Изменение порогового значения низкого напряжения: PUSH			
            new LJCommunicationSingleEventGroup(GroupId.VoltageThresholdChangePUSH, 140),
        //141	Изменение порогового значения обратного напряжения: Макс.значение			
            new LJCommunicationSingleEventGroup(GroupId.ChangingVoltageThresholdReverseSequenceMaximumValue, 141),
        //142	Изменение порогового значения времени обратного напряжения: Событие			
            new LJCommunicationSingleEventGroup(GroupId.ChangingVoltageThresholdReverseSequenceTimeEvent, 142),
        //143	Изменение порогового значения времени обратного напряжения: PUSH			
            new LJCommunicationSingleEventGroup(GroupId.ChangingVoltageThresholdReverseSequenceTimeForPUSH, 143),
        //144	Обжим электронных пломб			
            new LJCommunicationSingleEventGroup(GroupId.CrimpingElectronicSeals, 144),
        //145	Очистка фиксации событий магнитного поля			
            new LJCommunicationSingleEventGroup(GroupId.ClearingFixationOfEventsOfField, 145),
        //146	Изменение часового пояса			
            new LJCommunicationSingleEventGroup(GroupId.ChangingTimezone, 146),
        //147	Изменение порядка режима LCD(Автоматическая прокрутка)			
            new LJCommunicationSingleEventGroup(GroupId.ChangingOrderLCDAutoscrollMode, 147),
        //148	Изменение порядка режима LCD(Кнопка)			
            new LJCommunicationSingleEventGroup(GroupId.ChangingOrderLCDButtonMode, 148),
        //149	Изменение уровня ограничения тока			
            new LJCommunicationSingleEventGroup(GroupId.ChangingCurrentLimitLevel, 149),
        //150	Изменение уровня ограничения напряжения			
            new LJCommunicationSingleEventGroup(GroupId.ChangingVoltageLimitLevel, 150),
        //151	Номер аварийного тарифа			
            new LJCommunicationSingleEventGroup(GroupId.EmergencyTariffNumber, 151),
        };

    }
}
