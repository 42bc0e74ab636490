using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class LJCorrectionEventsProfile : BaseJournalProfile
    {
        public override List<IGroup> Groups { get; set; } = new List<IGroup>()
        {
            new LJCommunicationSingleEventGroup(GroupId.SpeedChangedFirstRS, 1), // SpeedChangedFirstRS
            new LJCommunicationSingleEventGroup(GroupId.SpeedChangedSecondRS, 2), // SpeedChangedSecondRS
            new LJCommunicationSingleEventGroup(GroupId.TimeChanged, 3), // TimeChanged
            new LJCommunicationSingleEventGroup(GroupId.SummerTimeChanged, 4), // SummerTimeChanged
            new LJCommunicationSingleEventGroup(GroupId.SeasonProfileChanged, 5), // SeasonProfileChanged
            new LJCommunicationSingleEventGroup(GroupId.WeekProfileChanged, 6), // WeekProfileChanged
            new LJCommunicationSingleEventGroup(GroupId.DayProfileChanged, 7), // DayProfileChanged
            new LJCommunicationSingleEventGroup(GroupId.ScheduleActivationDateChanged, 8), // ScheduleActivationDateChanged
            new LJCommunicationSingleEventGroup(GroupId.ScheduleActivation, 9), // ScheduleActivation
            new LJCommunicationSingleEventGroup(GroupId.SettlementDayChanged, 10), // SettlementDayChanged
            new LJCommunicationSingleEventGroup(GroupId.IndicationModeChanged, 11), // IndicationModeChanged
            new LJCommunicationSingleEventGroup(GroupId.IndicationAutoswitchChanged, 12), // IndicationAutoswitchChanged
            new LJCommunicationSingleEventGroup(GroupId.LowPasswordChanged, 13), // Пароль низкого уровня изменен
            new LJCommunicationSingleEventGroup(GroupId.HighPasswordChanged, 14), // Пароль высокого уровня изменен
            new LJCommunicationSingleEventGroup(GroupId.MeterPointDataChanged, 15), // MeterPointDataChanged
            new LJCommunicationSingleEventGroup(GroupId.CurrentTransformationRatioChanged, 16), // CurrentTransformationRatioChanged
            new LJCommunicationSingleEventGroup(GroupId.VoltageTransformationRatioChanged, 17), // VoltageTransformationRatioChanged
            new LJCommunicationSingleEventGroup(GroupId.ChangingLineParametersToCalculateLossesInPowerLines, 18), // ChangingLineParametersToCalculateLossesInPowerLines
            new LJCommunicationSingleEventGroup(GroupId.ChangePowerLimitToDisable, 19), // ChangePowerLimitToDisable
            new LJCommunicationSingleEventGroup(GroupId.ChangingPowerOffTimeInterval, 20), // ChangingPowerOffTimeInterval
            new LJCommunicationSingleEventGroup(GroupId.ChangeTimeIntervalForShutdownForExceedingMaximumCurrent, 21), // ChangeTimeIntervalForShutdownForExceedingMaximumCurrent
            new LJCommunicationSingleEventGroup(GroupId.ChangeTimeIntervalForShutdownForExceedingMaximumVoltage, 22), // ChangeTimeIntervalForShutdownForExceedingMaximumVoltage
            new LJCommunicationSingleEventGroup(GroupId.ChangeTimeIntervalForShutdownForExceedingMagneticField, 23), // ChangeTimeIntervalForShutdownForExceedingMagneticField
            new LJCommunicationSingleEventGroup(GroupId.ChangingThresholdForFixingBreakInPower, 24), // ChangingThresholdForFixingBreakInPower
            new LJCommunicationSingleEventGroup(GroupId.ChangeThresholdForFixingSurge, 25), // ChangeThresholdForFixingSurge
            new LJCommunicationSingleEventGroup(GroupId.ChangeThresholdForFixingVoltageDip, 26), // ChangeThresholdForFixingVoltageDip
            new LJCommunicationSingleEventGroup(GroupId.ChangeThresholdForFixingExcessTangent, 27), // ChangeThresholdForFixingExcessTangent
            new LJCommunicationSingleEventGroup(GroupId.ChangeThresholdForFixingStressUnbalanceFactor, 28), // ChangeThresholdForFixingStressUnbalanceFactor
            new LJCommunicationSingleEventGroup(GroupId.ChangeinMatchedVoltage, 29), // ChangeinMatchedVoltage
            new LJCommunicationSingleEventGroup(GroupId.ChangingPeakPowerIntegrationInterval, 30), // ChangingPeakPowerIntegrationInterval
            new LJCommunicationSingleEventGroup(GroupId.ChangeOfProfileCapturePeriodFirst, 31), // ChangeOfProfileCapturePeriodFirst
            new LJCommunicationSingleEventGroup(GroupId.ChangeOfProfileCapturePeriodSecond, 32), // ChangeOfProfileCapturePeriodSecond
            new LJCommunicationSingleEventGroup(GroupId.ChangeLCDBacklightMode, 33), // ChangeLCDBacklightMode
            new LJCommunicationSingleEventGroup(GroupId.ChangeTelemetryMode, 34), // ChangeTelemetryMode
            new LJCommunicationSingleEventGroup(GroupId.ClearMonthProfile, 35), // ClearMonthProfile
            new LJCommunicationSingleEventGroup(GroupId.ClearDayProfile, 36), // ClearDayProfile
            new LJCommunicationSingleEventGroup(GroupId.ClearVoltageProfile, 37), // ClearVoltageProfile
            new LJCommunicationSingleEventGroup(GroupId.ClearCurrentEventProfile, 38), // ClearCurrentEventProfile
            new LJCommunicationSingleEventGroup(GroupId.ClearPowerProfile, 39), // ClearPowerProfile
            new LJCommunicationSingleEventGroup(GroupId.ClearExternalInfluenceProfile, 40), // ClearExternalInfluenceProfile
            new LJCommunicationSingleEventGroup(GroupId.ClearConnectionProfile, 41), // ClearConnectionProfile
            new LJCommunicationSingleEventGroup(GroupId.ClearAccessProfile, 42), // ClearAccessProfile
            new LJCommunicationSingleEventGroup(GroupId.ClearNetworkQualityProfile, 43), // ClearNetworkQualityProfile
            new LJCommunicationSingleEventGroup(GroupId.ClearTgProfile, 44), // ClearTgProfile
            new LJCommunicationSingleEventGroup(GroupId.ClearInputOutputProfile, 45), // ClearInputOutputProfile
            new LJCommunicationSingleEventGroup(GroupId.ClearFirstProfile, 46), // ClearFirstProfile
            new LJCommunicationSingleEventGroup(GroupId.ClearSecondProfile, 47), // ClearSecondProfile
            new LJCommunicationSingleEventGroup(GroupId.ClearThirdProfile, 48), // ClearThirdProfile
            new LJCommunicationSingleEventGroup(GroupId.ChangedSpecialDayTable, 49), // ChangedSpecialDayTable
            new LJCommunicationSingleEventGroup(GroupId.RelayControlModeChange, 50), // Выбор режима управления реле
            new LJCommunicationSingleEventGroup(GroupId.FixingTestimonyInMonthlyJournal, 51), // FixingTestimonyInMonthlyJournal
            new LJCommunicationSingleEventGroup(GroupId.ChangingModeOfInitiativeExit, 52), // ChangingModeOfInitiativeExit
            new LJCommunicationSingleEventGroup(GroupId.ChangeUnicastEncryptionKeyForLowPrivacy, 53), // Ключ одноадресного шифрования для низкой секретности изменен
            new LJCommunicationSingleEventGroup(GroupId.ChangeBroadcastEncryptionKeyForLowPrivacy, 54), // Ключ широковещательного шифрования для низкой секретности изменен
            new LJCommunicationSingleEventGroup(GroupId.ChangeUnicastEncryptionKeyForHighPrivacy, 55), // Ключ одноадресного шифрования для высокой секретности изменен
            new LJCommunicationSingleEventGroup(GroupId.ChangeBroadcastEncryptionKeyForHighPrivacy, 56), // Ключ широковещательного шифрования для высокой секретности изменен
            new LJCommunicationSingleEventGroup(GroupId.ChangeAuthenticationKeyForHighPrivacy, 57), // Ключ аутентификации для высокой секретности изменен
            new LJCommunicationSingleEventGroup(GroupId.MasterKeyChanged, 58), // Мастер-ключ изменен
            new LJCommunicationSingleEventGroup(GroupId.SecurityLevelChangeForLowPrivacy, 59), // Уровень безопасности для низкой секретности изменен
            new LJCommunicationSingleEventGroup(GroupId.SecurityLevelChangeForHighPrivacy, 60), // Уровень безопасности для высокой секретности изменен
            new LJCommunicationSingleEventGroup(GroupId.ChangeNumberOfRemoteDisplay, 61), // Изменён номер удален. дисп.
            new LJCommunicationSingleEventGroup(GroupId.ChangeInActiveEnergyMeteringMode, 62), // Смена режима учета активной энергии
            new LJCommunicationSingleEventGroup(GroupId.ChngedTimeByGPS, 63), // Коррекция времени по GPS
            new LJCommunicationSingleEventGroup(GroupId.ChangeModeOfDisconnectionOnBreakageNeutral, 64), // Смена режима выключения при обрыве нейтрали
            new LJCommunicationSingleEventGroup(GroupId.UpdateSoftware, 65), // Обновление ПО метрологическим ядром
            new LJCommunicationSingleEventGroup(GroupId.ChangeOfModeOfDisconnectionOnInbalance, 66), // Смена режима выключения при разбалансе
            new LJCommunicationSingleEventGroup(GroupId.ChangeTemperatureOffMode, 67), // Смена режима отключения по температуре
            new LJCommunicationSingleEventGroup(GroupId.TimeCorrection, 68), // Коррекция времени пультом
            new LJCommunicationSingleEventGroup(GroupId.ChangingAunticationKeyForLowSecurity, 69), // Смена ключа аутентификации для низкой секретности
            new LJCommunicationSingleEventGroup(GroupId.ClearingInitiativeExitFlags, 70), // Очистка флагов инициативного выхода
            new LJCommunicationSingleEventGroup(GroupId.ChangingTimeoutForHdlcConnection, 71), // Изменение таймаута для HDLC связи
            new LJCommunicationSingleEventGroup(GroupId.ChangingHoursOfHighLoads, 72), // Изменение часов высоких нагрузок
            new LJCommunicationSingleEventGroup(GroupId.ChangingMaximumControlHours, 73), // Изменение часов максимумов
            new LJCommunicationSingleEventGroup(GroupId.ChangingWiringDiagram, 74), // Изменение типа схемы подключения
            new LJCommunicationSingleEventGroup(GroupId.ChangingTelemetryMode2, 75), // Изменение режима телесигнализации 2
            new LJCommunicationSingleEventGroup(GroupId.ChangingTelemetryMode3, 76), // Изменение режима телесигнализации 3
            new LJCommunicationSingleEventGroup(GroupId.ChangingTelemetryMode4, 77), // Изменение режима телесигнализации 4
            new LJCommunicationSingleEventGroup(GroupId.ChangingDisconnectionModeOfRelayWhenOpeningCover, 78), // Изменение алгоритма отключения реле при открытии крышки
            new LJCommunicationSingleEventGroup(GroupId.ChangingActiveCommunicationProfileSettingForCommunicationPorts, 79), // Изменение настройки активного коммуникационного профиля для коммуникационных портов
            new LJCommunicationSingleEventGroup(GroupId.ClearingNetworkQualityLogForBillingPeriod, 80), // Очистка журнала качества сети за период расчетов
            new LJCommunicationSingleEventGroup(GroupId.ChangeThresholdValueOverTimeReactivePowerFactorForAllPhases, 82), // Изменен пороговое значение изм. коэф. реактивной мощности P+ общ по времени по всем фазам
            new LJCommunicationSingleEventGroup(GroupId.ThresholdChangeOverTimeDifferentialCurrent, 83), // Изменен пороговое значение изм. тока небаланса по времени
            new LJCommunicationSingleEventGroup(GroupId.ThresholdChangeOverTimeCoefficientOfAsymmetryInReverseSequence, 84), // Изменен пороговое значение изм. коэф. асимметрии в обратной последовательности по времени
            new LJCommunicationSingleEventGroup(GroupId.ChangingAddressOrBaudrateP1, 85), // Смена адреса или скорости по порту P1
            new LJCommunicationSingleEventGroup(GroupId.ChangeAddressOrBaudrateP4, 86), // Смена адреса или скорости по порту P4
            new LJCommunicationSingleEventGroup(GroupId.ChangingLoadRelayTripEventFilter, 87), // Смена настроек фильтра событий отключения реле нагрузки
            new LJCommunicationSingleEventGroup(GroupId.ChangingLoadRelayEventMonitor, 88), // Модификация настроек монитора событий отключения реле нагрузки
            new LJCommunicationSingleEventGroup(GroupId.ChangingEnergyMeteringSetting, 89), // Смена настройки способа учета энергии при симметричных трех фазных режимах
            new LJCommunicationSingleEventGroup(GroupId.ChangingFrequencyDeviationThreshold, 90), // Смена порога отклонения частоты напряжения
            new LJCommunicationSingleEventGroup(GroupId.ChangingThresholdActivePowerControlInIntegrationInterval, 91), // Смена порога контроля активной мощности на интервале интегрирования
            new LJCommunicationSingleEventGroup(GroupId.ChangingThresholdActivePowerControlAtIntegrationIntervalDuringPeakHours, 92), // Смена порога контроля активной мощности на интервале интегрирования в часы пик
            new LJCommunicationSingleEventGroup(GroupId.ChangingFreezeFrameTime, 93), // Смена времени фиксации кадра
            new LJCommunicationSingleEventGroup(GroupId.RelayEventMonitor, 94), // Модификация настроек монитора событий реле
            new LJCommunicationSingleEventGroup(GroupId.AlarmRelayEventMonitor1, 95), // Модификация настроек монитора событий реле тревоги 1
            new LJCommunicationSingleEventGroup(GroupId.AlarmRelayEventMonitor2, 96), // Модификация настроек монитора событий реле тревоги 2
            new LJCommunicationSingleEventGroup(GroupId.AlarmRelayEventMonitor3, 97), // Модификация настроек монитора событий реле тревоги 3
            new LJCommunicationSingleEventGroup(GroupId.AlarmRelayEventMonitor4, 98), // Модификация настроек монитора событий реле тревоги 4
            new LJCommunicationSingleEventGroup(GroupId.ModifyingRelayArbiterParameters, 99), // Модификация настроек арбитра для реле
            new LJCommunicationSingleEventGroup(GroupId.ModifyingAlarmRelayArbiterParameters1, 100), // Модификация настроек арбитра для реле тревоги 1
            new LJCommunicationSingleEventGroup(GroupId.ModifyingAlarmRelayArbiterParameters2, 101), // Модификация настроек арбитра для реле тревоги 2
            new LJCommunicationSingleEventGroup(GroupId.ModifyingAlarmRelayArbiterParameters3, 102), // Модификация настроек арбитра для реле тревоги 3
            new LJCommunicationSingleEventGroup(GroupId.ModifyingAlarmRelayArbiterParameters4, 103), // Модификация настроек арбитра для реле тревоги 4
            new LJCommunicationSingleEventGroup(GroupId.ChangingAlarmRelayEventFilter1, 104), // Смена настроек фильтра событий тревоги 1
            new LJCommunicationSingleEventGroup(GroupId.ChangingAlarmRelayEventFilter2, 105), // Смена настроек фильтра событий тревоги 2
            new LJCommunicationSingleEventGroup(GroupId.ChangingAlarmRelayEventFilter3, 106), // Смена настроек фильтра событий тревоги 3
            new LJCommunicationSingleEventGroup(GroupId.ChangingAlarmRelayEventFilter4, 107), // Смена настроек фильтра событий тревоги 4
            new LJCommunicationSingleEventGroup(GroupId.ChangingControlModeOfAlarmRelay1, 108), // Изменение режима управления реле тревоги 1
            new LJCommunicationSingleEventGroup(GroupId.ChangingControlModeOfAlarmRelay2, 109), // Изменение режима управления реле тревоги 2
            new LJCommunicationSingleEventGroup(GroupId.ChangingControlModeOfAlarmRelay3, 110), // Изменение режима управления реле тревоги 3
            new LJCommunicationSingleEventGroup(GroupId.ChangingControlModeOfAlarmRelay4, 111), // Изменение режима управления реле тревоги 4
            new LJCommunicationSingleEventGroup(GroupId.ChangeAlarmRelayContactType, 112), // Изменение типа контакта реле тревоги
            new LJCommunicationSingleEventGroup(GroupId.ChangeTimeoutTcpConnectionP1, 113), // Изменение таймаута TCP-соединения P1
            new LJCommunicationSingleEventGroup(GroupId.ChangeTimeoutTcpConnectionP2, 114), // Изменение таймаута TCP-соединения P2
            new LJCommunicationSingleEventGroup(GroupId.ChangeTimeoutTcpConnectionP3, 115), // Изменение таймаута TCP-соединения P3
            new LJCommunicationSingleEventGroup(GroupId.ChangeTimeoutTcpConnectionP4, 116), // Изменение таймаута TCP-соединения P4
            new LJCommunicationSingleEventGroup(GroupId.ClearingTangentExceedingThresholdOnIntegrationIntervalProfile, 117), // Очистка профиля превышения порога тангенса на интервале интегрирования
            new LJCommunicationSingleEventGroup(GroupId.ClearingTimeCorrectionProfile, 118), // Очистка профиля коррекции времени
            new LJCommunicationSingleEventGroup(GroupId.ClearingYearProfile, 119), // Очистка годового профиля
            new LJCommunicationSingleEventGroup(GroupId.ClearingPowerControlProfile, 121), // Очистка профиля контроля мощности
            new LJCommunicationSingleEventGroup(GroupId.ClearingBatteriesProfile, 122), // Очистка профиля батарей
            new LJCommunicationSingleEventGroup(GroupId.ClearingLoadRelayBlockerControlProfile, 123), // Очистка профиля контроля блокиратора реле нагрузки
            new LJCommunicationSingleEventGroup(GroupId.ClearingTemperatureMonitoringProfile, 124), // Очистка профиля мониторинга температуры
            new LJCommunicationSingleEventGroup(GroupId.ClearingPhaseAVoltageDeviationLog, 125), // Очистка журнала превышения напряжения фазы A
            new LJCommunicationSingleEventGroup(GroupId.ClearingPhaseBVoltageDeviationLog, 126), // Очистка журнала превышения напряжения фазы B
            new LJCommunicationSingleEventGroup(GroupId.ClearingPhaseCVoltageDeviationLog, 127), // Очистка журнала превышения напряжения фазы C
            new LJCommunicationSingleEventGroup(GroupId.ClearingABLineVoltageDeviationLog, 128), // Очистка журнала превышения напряжения линии AB
            new LJCommunicationSingleEventGroup(GroupId.ClearingBCLineVoltageDeviationLog, 129), // Очистка журнала превышения напряжения линии BC
            new LJCommunicationSingleEventGroup(GroupId.ClearingCALineVoltageDeviationLog, 130), // Очистка журнала превышения напряжения линии CA
            new LJCommunicationSingleEventGroup(GroupId.ClearingOvervoltageProfile, 131), // Очистка профиля перенапряжения
            new LJCommunicationSingleEventGroup(GroupId.ClearingVoltageInterruptionProfile, 132), // Очистка профиля провала напряжения
            new LJCommunicationSingleEventGroup(GroupId.ClearingTelesignalizationProfile, 133), // Очистка профиля телесигнализации
            new LJCommunicationSingleEventGroup(GroupId.ClearingNetworkErrorProfile, 134), // Очистка профиля ошибок сети
            new LJCommunicationSingleEventGroup(GroupId.ZeroSequenceThresholdChangeMaximumValue, 135), // Изменение порога нулевой последовательности - максимальное значение
            new LJCommunicationSingleEventGroup(GroupId.ZeroSequenceThresholdChangeEvent, 136), // Изменение порога нулевой последовательности - событие
            new LJCommunicationSingleEventGroup(GroupId.ZeroSequenceThresholdChangePUSH, 137), // Изменение порога нулевой последовательности - отправка PUSH сообщения
            new LJCommunicationSingleEventGroup(GroupId.VoltageThresholdChangeMinimumValue, 138), // Изменение порога напряжения - минимальное значение
            new LJCommunicationSingleEventGroup(GroupId.VoltageThresholdChangeEvent, 139), // Изменение порога напряжения - событие
            new LJCommunicationSingleEventGroup(GroupId.VoltageThresholdChangePUSH, 140), // Изменение порога напряжения - отправка PUSH сообщения
            new LJCommunicationSingleEventGroup(GroupId.ChangingVoltageThresholdReverseSequenceMaximumValue, 141), // Изменение порога напряжения обратной последовательности - максимальное значение
            new LJCommunicationSingleEventGroup(GroupId.ChangingVoltageThresholdReverseSequenceTimeEvent, 142), // Изменение порога напряжения обратной последовательности - время события
            new LJCommunicationSingleEventGroup(GroupId.ChangingVoltageThresholdReverseSequenceTimeForPUSH, 143), // Изменение порога напряжения обратной последовательности - время отправки PUSH сообщения
            new LJCommunicationSingleEventGroup(GroupId.CrimpingElectronicSeals, 144), // Запрессовка электронных пломб
            new LJCommunicationSingleEventGroup(GroupId.ClearingFixationOfEventsOfField, 145), // Очистка фиксации событий поля
            new LJCommunicationSingleEventGroup(GroupId.ChangingTimezone, 146), // Изменение часового пояса
            new LJCommunicationSingleEventGroup(GroupId.ChangingOrderLCDAutoscrollMode, 147), // Изменения порядка отображения данных в режиме  автопрокрутки ЖКИ
            new LJCommunicationSingleEventGroup(GroupId.ChangingOrderLCDButtonMode, 148), // Изменения порядка отображения данных в кнопочном режиме ЖКИ
            new LJCommunicationSingleEventGroup(GroupId.ChangingCurrentLimitLevel, 149), // Изменения уровня токового ограничителя
            new LJCommunicationSingleEventGroup(GroupId.ChangingVoltageLimitLevel, 150), // Изменения уровня порога включения напряжения
            new LJCommunicationSingleEventGroup(GroupId.EmergencyTariffNumber, 151), // Номер тарифа аварийного режима
        };
    }
}
