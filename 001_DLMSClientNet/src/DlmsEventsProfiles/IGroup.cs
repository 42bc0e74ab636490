using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public interface IGroup
    {
        void InitWithRawEventProfile(RawEventProfile profile);
        void InitWithCsvProfile(List<CsvProfile> profile);
        string Description { get; }
        GroupId Id { get; }
        List<GroupUnit> Units { get; }
    }

    public enum GroupId
    {
        // Журнал событий "Питание счетчика"
        MeterPower, // Включение/Выключение питания      (EPeS_ON / EPeS_OFF), индексы: 0, 1
        RemoteLoadStatusChange, // Выключение/Включение абонента дистанционное                 (EPeS_SB_REMOTE_ON / EPeS_SB / EPeS_RB), индексы: 2, 3, 4
        GettingPermissionToEnableSubscriber, // Получение разрешения на включение абонента        (EPeS_SB_PERM), индексы: 5
        RelayStateChangeBySubscriber, // Включение/Выключение реле нагрузки абонентом       (EPeS_SB_RL 1 / EPeS_RB_RL 0), индексы: 6, 7
        ShutdownLocalOverPowerLimit, // Локальное выключение по превышению лимита мощности       (EPeS_ALRP), индексы: 8
        LocalOvercurrentShutdown, // Локальное выключение по превышению тока                  (EPeS_ALOC), индексы: 9
        ShutdownLocalWhenExposedToMagnetic, // Локальное выключение при воздействии магнита              (EPeS_MAGNET_ON), индексы: 10
        ChangeInLoadStateByThresholdVoltage, // Изменение состояния нагрузки по пороговому напряжению     (EPeS_LOW_U), индексы: 11 ,12
        ShutdownLocalByPresenceOfCurrentInTheAbsenceOfVoltage, // Локальное выключение по наличию тока при отсутствии напряжения       (EPeS_CONT_I), индексы: 13
        ShutdownLocalByCurrentImbalance, // Локальное выключение по разбалансу токов                 (EPeS_LOW_I), индексы: 14
        ShutdownLocalTemperature, // Локальное выключение по температуре                      (EPeS_T), индексы: 15
        ReservePower, // Включение/Отключение резервного питания             (EPeS_RES_ON / EPeS_RES_OFF), индексы: 16, 17
        MainPower, // Включение/Отключение основного питания              (EPeS_POW_ON/EPeS_POW_OFF), индексы: 128, 129

        // Журнал событий "Вскрытие"
        ShuttingDownLocalOpeningOfTheDevice, // Локальное выключение при вскрытии прибора            (IED_DEB_MTR), индексы: 13
        ShutdownLocalByOpeningTerminalCover, // Локальное выключение по вскрытию крышки клемника            (IED_OP_TC), индексы: 14
        ShutdownLocalOverLimitOfActiveEnergyConsumption, // Локальное выключение по превышению лимита потребления активной энергии            (EPeS_TLIM2), индексы: 15

        // Журнал событий "Связь"
        LocalOnWhenAllParametersReturnToNormal, // Локальное включение при возврате всех параметров в норму         (EPeS_LOC_ON), индексы: 16

        // Журнал событий "Неисправность счетчика"
        MeterInit, // Инициализация счетчика              (EMtrS_MI_INIT), индексы: 17
        MeasuringUnit, // Измерительная единица              (EMtrS_MU), индексы: 18
        ComputingUnit, // Вычислительное устройство              (EMaS_CU), индексы: 19
        RealTimeClock, // Часы реального времени              (EMaS_RTC), индексы: 20
        PowerUnit, // Блок питания              (EMaS_PSU), индексы: 21
        Display, // ЖКИ              (EMaS_DIS), индексы: 22
        MemmoryUnit, // Устройство памяти              (EMaS_MEM), индексы: 23
        MemmoryAccessUnit, // БДП              (EMaS_MEM RW), индексы: 24
        TemperatureError, // Ошибка температуры              (EMtrS_T), индексы: 25
        WatchdogMi, // Сторожевой таймер счетчика               (EMaS_WD), индексы: 26
        CRC, // CRC              (EMaS_CRC), индексы: 27
        CalibrationCRC, // CRC калибровочных коэффициентов              (EMaS_CRCP), индексы: 28
        Tg, // tg              (EMtrS_BROKEN_TG), индексы: 29
        ImpulseOutputMode, // Режим импульсного выхода              (EMtrS_BROKEN_PULSES), индексы: 30

        // Журнал событий "Разрывы цепи"
        Connect, // Подключение нагрузки              (EMaS_HOUSING), индексы: 31
        Disconnect, // Отключение нагрузки              (EMaS_BOX), индексы: 32
        MeterAccessError, // Ошибка доступа к счетчику              (EMaS_AB11), индексы: 33
        ProtocolError, // Ошибка протокола              (EMaS_AB12), индексы: 34

        // Журнал событий "Внешнее воздействие"
        MagneticField, // Магнитное поле             (EMaS_S_MAG), индексы: 35
        OperationOfTerminalCoverSeal, // Срабатывание пломбы крышки клеммной колодки             (EMaS_TER), индексы: 36
        OperationOfHousingCoverSeal, // Срабатывание пломбы крышки корпуса            (EMaS_HOUSING), индексы: 37

        // Журнал событий "Контроль качества сети"
        PhaseAExport, // Фаза А экспорт              (SQN_EMaS_XP(0)), индексы: 38
        PhaseBExport, // Фаза B экспорт              (SQN_EMaS_XP(1)), индексы: 39
        PhaseCExport, // Фаза C экспорт              (SQN_EMaS_XP(2)), индексы: 40
        CurrentImbalance, // Дисбаланс по току             (SQN_I_UNBL), индексы: 41
        ExceedingMaximumCurrentThreshold, // Превышение порога максимального тока             (SQN_ML_I), индексы: 42
        PhaseACurrentInAbsenceOfVoltage, // Фаза A Наличие тока при отсутствии напряжения             (SQN_I_IDL(0)), индексы: 43
        PhaseBCurrentInAbsenceOfVoltage, // Фаза B Наличие тока при отсутствии напряжения             (SQN_I_IDL(1)), индексы: 44
        PhaseCCurrentInAbsenceOfVoltage, // Фаза C Наличие тока при отсутствии напряжения             (SQN_I_IDL(2)), индексы: 45
        PhaseAOvercurrentThresholdExceeded, // Фаза А Превышение порога перегрузки по току             (SQN_I_MX(0)), индексы: 46
        PhaseBOvercurrentThresholdExceeded, // Фаза В Превышение порога перегрузки по току             (SQN_I_MX(1)), индексы: 47
        PhaseCOvercurrentThresholdExceeded, // Фаза С Превышение порога перегрузки по току             (SQN_I_MX(2)), индексы: 48
        NeutralBreak, // Обрыв нуля             (SQN_U_OPN), индексы: 49
        VoltageInterruptionPhaseA, // Пропадание напряжения фаза A             (SQN_U_ABS(0)), индексы: 50
        VoltageInterruptionPhaseB, // Пропадание напряжения фаза B             (SQN_U_ABS(1)), индексы: 51
        VoltageInterruptionPhaseC, // Пропадание напряжения фаза C             (SQN_U_ABS(2)), индексы: 52
        HighVoltage, // Превышение верхнего порога напряжения             (SQN_U_MAX), индексы: 53
        LowVoltage, // Превышение нижнего порога напряжения             (SQN_U_MIN), индексы: 54
        ExcessVoltageUnbalanceFactorInReverseOrder, // Превышение порого коэф. несимметрии напряжения в обратной последовательности             (SQN_U_UB2), индексы: 55
        HighVoltagePhaseA, // Превышение верхнего порога напряжения фаз. A             (SQN_U_MAX(0)), индексы: 56
        HighVoltagePhaseC, // Превышение верхнего порога напряжения фаз. C             (SQN_U_MAX(1)), индексы: 57
        HighVoltagePhaseB, // Превышение верхнего порога напряжения фаз. B             (SQN_U_MAX(2)), индексы: 58
        LowVoltagePhaseA, // Превышение нижнего порога напряжения фаз. A             (SQN_U_MIN(0)), индексы: 59
        LowVoltagePhaseB, // Превышение нижнего порога напряжения фаз. B             (SQN_U_MIN(1)), индексы: 60
        LowVoltagePhaseC, // Превышение нижнего порога напряжения фаз. C             (SQN_U_MIN(2)), индексы: 61
        WrongPhaseSequence, // Неправильное чередование фаз             (SQN_U_ROT), индексы: 62
        VoltageInterruption, // Прерывание напряжения             (SQN_U_CUT), индексы: 63

        // Журнал событий "Доступ к управлению счетчиком"
        SpeedChangedFirstRS, // Изменение скорости 1 RS             (EMaS_RS1_BAUD), индексы: 64
        SpeedChangedSecondRS, // Изменение скорости 2 RS             (EMaS_RS2_BAUD), индексы: 65

        // Журнал событий "Онлайн значения времени между корректировками"
        TimeChanged, // Изменение текущего времени             (EMtrS_T), индексы: 66
        SummerTimeChanged, // Изменение даты перехода на «летнее» и «зимнее» время             (EMtrS_RTCPROF), индексы: 67
        SeasonProfileChanged, // Изменение сезонного профиля             (EMtrS_RTCALPROF), индексы: 68
        WeekProfileChanged, // Изменение недельного профиля             (EMtrS_RTCWEEKPROF), индексы: 69
        DayProfileChanged, // Изменение дневного профиля             (EMtrS_RTCDAYPROF), индексы: 70
        ScheduleActivationDateChanged, // Изменение даты активации расписания             (EMtrS_RTCALDT), индексы: 71
        ScheduleActivation, // Активация расписания             (EMtrS_RTCCALL), индексы: 72
        SettlementDayChanged, // Изменение расчетных суток             (EMtrS_RTCMQDAY), индексы: 73
        IndicationModeChanged, // Изменение режима индикации             (EMtrS_LED), индексы: 74
        IndicationAutoswitchChanged, // Изменение режима автопереключения индикации             (EMtrS_AUTOUFF), индексы: 75
        LowPasswordChanged, // Изменение пароля низкого уровня доступа             (EMtrS_PW1), индексы: 76
        HighPasswordChanged, // Изменение пароля высокого уровня доступа             (EMtrS_PW2), индексы: 77
        MeterPointDataChanged, // Изменение данных о точке учета             (EMtrS_ММ), индексы: 78
        CurrentTransformationRatioChanged, // Изменение коэф. трансформации по току             (EMtrS_CTRN), индексы: 79
        VoltageTransformationRatioChanged, // Изменение коэф. трансформации по напряжению             (EMtrS_VTRN), индексы: 80

        // Журнал событий "Онлайн значения времени между корректировками параметров счетчика"
        ChangingLineParametersToCalculateLossesInPowerLines, // Изменение параметров линии для расчета потерь в линиях электропередачи             (EMtrS_LINEPAR), индексы: 81
        ChangePowerLimitToDisable, // Изменение лимита мощности для отключения             (EMtrS_PLIM), индексы: 82
        ChangingPowerOffTimeInterval, // Изменения интервала времени отключения мощности             (EMtrS_TLIM1), индексы: 83
        ChangeTimeIntervalForShutdownForExceedingMaximumCurrent, // Изменение временного интервала для отключения при превышении максимального тока             (EMtrS_TImax), индексы: 84
        ChangeTimeIntervalForShutdownForExceedingMaximumVoltage, // Изменение временного интервала для отключения при превышении максимального напряжения             (EMtrS_TUmax), индексы: 85
        ChangeTimeIntervalForShutdownForExceedingMagneticField, // Изменение временного интервала для отключения при превышении магнитного поля             (EMtrS_TMagnet), индексы: 86
        ChangingThresholdForFixingBreakInPower, // Изменение порога фиксации обрыва мощности             (EMtrS_U_ABS), индексы: 87
        ChangeThresholdForFixingSurge, // Изменение порога фиксации перенапряжения             (EMtrS_U_MAX), индексы: 88
        ChangeThresholdForFixingVoltageDip, // Изменение порога фиксации провала напряжения             (EMtrS_U_MIN), индексы: 89
        ChangeThresholdForFixingExcessTangent, // Изменение порога фиксации превышения тангенса             (EMtrS_curr_tg), индексы: 90
        ChangeThresholdForFixingStressUnbalanceFactor, // Изменение порога фиксации коэффициента асимметрии напряжения             (EMtrS_UB), индексы: 91
        ChangeinMatchedVoltage, // Изменение согласованного напряжения             (EMtrS_URef), индексы: 92
        ChangingPeakPowerIntegrationInterval, // Изменения интервала интегрирования пиковой мощности             (EMtrS_PW_P), индексы: 93
        ChangeOfProfileCapturePeriodFirst, // Изменение периода захвата 1-ого профиля             (EMtrS_DSPER_1), индексы: 94
        ChangeOfProfileCapturePeriodSecond, // Изменение периода захвата 2-ого профиля             (EMtrS_DSPER_2), индексы: 95
        ChangeLCDBacklightMode, // Изменение режима подсветки ЖКИ             (EMtrS_BACKLC), индексы: 96
        ChangeTelemetryMode, // Изменение режима телеметрии             (EMtrS_T_MODE), индексы: 97

        // Журнал событий "Перезапись журналов событий"
        ClearMonthProfile, // Очистка месячного профиля             (EMtrS_MPRCLR), индексы: 98
        ClearDayProfile, // Очистка суточного профиля            (EMtrS_DPRCLR), индексы: 99
        ClearVoltageProfile, // Очистка журнала напряжений             (EMtrS_VPRCLR), индексы: 100
        ClearCurrentEventProfile, // Очистка журнала событий по току             (EMtrS_LIMITPRCLR), индексы: 101
        ClearPowerProfile, // Очистка журнала событий по мощности             (EMtrS_ENERGYPRCLR), индексы: 102
        ClearExternalInfluenceProfile, // Очистка журнала событий по внешнему воздействию             (EMtrS_EXTACTPRCLR), индексы: 103
        ClearConnectionProfile, // Очистка журнала событий по связи             (EMtrS_COMMPRCLR), индексы: 104
        ClearAccessProfile, // Очистка журнала событий по доступу             (EMtrS_ACCPRCLR), индексы: 105
        ClearNetworkQualityProfile, // Очистка журнала событий по качеству сети             (EMtrS_SQPRCLR), индексы: 106
        ClearTgProfile, // Очистка журнала событий по tq             (EMtrS_TGPRCLR), индексы: 107
        ClearInputOutputProfile, // Очистка журнала событий по входам/выходам             (EMtrS_IOPRCLR), индексы: 108
        ClearFirstProfile, // Очистка журнала событий 1             (EMtrS_USR1PRCLR), индексы: 109
        ClearSecondProfile, // Очистка журнала событий 2             (EMtrS_USR2PRCLR), индексы: 110
        ClearThirdProfile, // Очистка журнала событий 3             (EMtrS_USR3PRCLR), индексы: 111

        // Журнал событий "Онлайн значения времени между события"
        ChangedSpecialDayTable, // Изменен салицилатный день таблицы             (EMtrS_RTCSCH), индексы: 112
        RelayControlModeChange, // Изменение режима управления реле_таблица             (EMtrS_RTCRL), индексы: 113
        FixingTestimonyInMonthlyJournal, // Фиксация показаний в месячном журнале               (EMaS_M_EN), индексы: 114
        ChangingModeOfInitiativeExit, // Изменение режима инициативного выхода               (EMtrS_SBREL_PRECFGMODE), индексы: 115

        // Конфигурация режима безопасности, изменение
        ChangeUnicastEncryptionKeyForLowPrivacy, // Изменение ключа унифицированного шифрования для НУ         (EMtrS_GKEY_U1), индексы: 116
        ChangeBroadcastEncryptionKeyForLowPrivacy, // Изменение broadcast-ключа шифрования для НУ         (EMtrS_GKEY_B1), индексы: 117
        ChangeUnicastEncryptionKeyForHighPrivacy, // Изменение unicast-ключа шифрования для ВУ             (EMtrS_GKEY_U2), индексы: 118
        ChangeBroadcastEncryptionKeyForHighPrivacy, // Изменение broadcast-ключа шифрования для ВУ             (EMtrS_GKEY_B2), индексы: 119
        ChangeAuthenticationKeyForHighPrivacy, // Изменение ключа аутентификации для ВУ             (EMtrS_AKEY_2), индексы: 120
        MasterKeyChanged, // Изменение мастер-ключа             (EMtrS_MASTER_KEY), индексы: 121
        SecurityLevelChangeForLowPrivacy, // Изменение уровня безопасности для НУ             (EMtrS_SLVL_1), индексы: 122
        SecurityLevelChangeForHighPrivacy, // Изменение уровня безопасности для ВУ                (EMtrS_SLVL_2), индексы: 123
        ChangeNumberOfRemoteDisplay, // Изменение номера выносного дисплея          (EMtrS_NDP), индексы: 124
        ChangeInActiveEnergyMeteringMode, // Изменение в режиме учета активной энергии          (EMtrS_SW_TARIFF), индексы: 125
        ChngedTimeByGPS, // Изменено время по GPS          (EMtrS_GPS), индексы: 126
        ChangeModeOfDisconnectionOnBreakageNeutral, // Изменен режим отключения по обрыву нуля (EMtrS_NCPM), индексы: 127
        UpdateSoftware, // Обновление ПО                    (EMaS_RES), индексы: 128
        ChangeOfModeOfDisconnectionOnInbalance, // Изменен режим отключения по небалансу (EMtrS_DBPM), индексы: 129
        ChangeTemperatureOffMode, // Изменен режим отключения по температуре        (EMtrS_TPM), индексы: 130
        TimeCorrection, // Корректировка времени        (EMtrS_TADJ), индексы: 131
        ChangingLineParametersToCalculateTransformerLosses, // Изменены параметры линии для расчета потерь в трансформаторе        (EMtrS_TRANSFPAR), индексы: 132
        ChangingFlagOfPermissionToControlExportOfActiveEnergy, // Изменен флаг разрешения управления экспортом активной энергии        (EMtrS_EXPORTPM), индексы: 133

        // Журнал событий "Качество сети"
        VoltageDeviation, // Выход за предел по самому низкому напряжению (отклонение действующего значения напряжения) на любой фазе        (SQN_U_POS_OVR3), индексы: 134
        FrequencyReductionOfMoreThanZeroPointFour, // Уменьшение частоты более чем на 0,4 Гц        (SQN_GRID_FREQ_NEG(3)), индексы: 135
        FrequencyReductionOfMoreThanZeroPointTwo, // Уменьшение частоты более чем на 0,2 Гц        (SQN_GRID_FREQ_NEG(2)), индексы: 136
        FrequencyIncreaseOfMoreThanZeroPointTwo, // Увеличение частоты более чем на 0,2 Гц        (SQN_GRID_FREQ_POS(2)), индексы: 137
        FrequencyIncreaseOfMoreThanZeroPointFour, // Увеличение частоты более чем на 0,4 Гц        (SQN_GRID_FREQ_POS(3)), индексы: 138
        ReturnAfterFrequencyDeviationZeroPointTwo, // Возврат после отклонения частоты 0,2 Гц        (SQN_GRID_FREQ_REC(2)), индексы: 139
        ReturnAfterFrequencyDeviationZeroPointFour, // Возврат после отклонения частоты 0,4 Гц        (SQN_GRID_FREQ_REC(3)), индексы: 140
        PhaseAPositiveDeviationTenProcent, // Отклонение напряжения d_posU>10% Фаза А        SQN_EMaS_OVR1(0), индексы: 141
        PhaseBPositiveDeviationTenProcent, // Отклонение напряжения d_posU>10% Фаза B        (SQN_EMaS_OVR1(1)), индексы: 142
        PhaseCPositiveDeviationTenProcent, // Отклонение напряжения d_posU>10% Фаза C        (SQN_EMaS_OVR1(2)), индексы: 143
        PhaseANegativeDeviationTenProcent, // Отклонение напряжения d_negU<10% Фаза A        (SQN_EMaS_LOW1(0)), индексы: 144
        PhaseBNegativeDeviationTenProcent, // Отклонение напряжения d_negU<10% Фаза B        (SQN_EMaS_LOW1(1)), индексы: 145
        PhaseCNegativeDeviationTenProcent, // Отклонение напряжения d_negU<10% Фаза C        (SQN_EMaS_LOW1(2)), индексы: 146
        PhaseAPositiveDeviationTwentyProcent, // Отклонение напряжения d_posU>20% Фаза A        (SQN_EMaS_OVR2(0)), индексы: 147
        PhaseBPositiveDeviationTwentyProcent, // Отклонение напряжения d_posU>20% Фаза B        (SQN_EMaS_OVR2(1)), индексы: 148
        PhaseCPositiveDeviationTwentyProcent, // Отклонение напряжения d_posU>20% Фаза C        (SQN_EMaS_OVR2(2)), индексы: 149
        PhaseRotationDisruption, // Нарушение чередования фаз        (SQN_EMaS_PHASE), индексы: 150
        ActiveEnergyExport, // Экспорт активной энергии        (SQN_EMaS_EXPORT), индексы: 151

        // Журнал событий "Доступ"
        DateError, // Ошибка даты        (EMaS_ERTC), индексы: 152

        // Журнал событий "Неисправность счетчика"
        UpdatePuError, // Ошибка при обновлении ПУ            (EMaS_ERES), индексы: 153
        CrcMi, // CRC ПМ            (EMaS_EPRGCRC), индексы: 154
        // Корректировка времени /
        ChangeOfTimeOfDisconnectionOnInbalance, // Изменения времени отключения по небалансу           (EMtrS_TDBCHG), индексы: 155
        Dip, // Провал / Провал напряжения           (QN_U_DIP), индексы: 156
        Overstrain, // Перенапряжение / Перенапряжение напряжения           (QN_U_SURGE), индексы: 157
        TimeCorrectionProfile, // Журнал событий "Корректировка времени"           (EMtrS_TADJ), индексы: 158
        ExcessVoltageUnbalanceFactorInZeroOrder, // Превышение порога коэф. несимметрии напряжения в нулевой последовательности (SQN_U_UB0), индексы: 159
        VoltageAbort, // Выход за предел по самому низкому напряжению (обрыв напряжения) на любой фазе (SQN_U_MIN3), индексы: 160
        FailUpdatePu, // Обновление ПУ неуспешно (EMaS_FAIL_RES), индексы: 161
        OkUpdatePu, // Обновление ПУ успешно (EMaS_OK_RES), индексы: 162

        // Журнал событий "Контроль управления питанием"
        ShuttingDownLocalOpeningOfTheDeviceOrOpeningTerminalCover, // Локальное выключение при вскрытии прибора или вскрытии крышки клеммника (EPeS_ALOP), индексы: 163
        SwitchingOffRelayWhenElectricityTariffLimitsAreExceeded, // Отключение реле при превышении лимитов по тарифу электроэнергии (EPeS_LIMIT), индексы: 164
        PowerControlRelayThroughArbiter, // Управление реле питания через арбитр (EPeS_PWR_RL), индексы: 165
        PowerControlRelayByPhysicalBlocker, // Управление реле питания физической блокировкой (EPeS_PWR_RLOUTWAY), индексы: 166

        // Журнал событий "Полное отключение питания"
        FullPowerOff, // Полное отключение питания (EPeS_PWR_OFF), индексы: 167

        // Журнал событий "Разрывы цепи"
        BreakageOfCurrentTransformerPhaseA, // Обрыв токового трансформатора фаза А (EMaS_AB21), индексы: 168
        BreakageOfCurrentTransformerPhaseB, // Обрыв токового трансформатора фаза B (EMaS_AB22), индексы: 169
        BreakageOfCurrentTransformerPhaseC, // Обрыв токового трансформатора фаза C (EMaS_AB23), индексы: 170
        ShortCircuitCurrentTransformer, // Короткое замыкание в первичной цепи токового трансформатора (EMaS_AB26), индексы: 171

        // Журнал событий "Контроль качества сети"
        AmperageExport, // Экспорт по току (SQN_EMaS_J_XP), индексы: 172

        // Журнал событий "Внешнее воздействие"
        MultidirectionalPower, // Многонаправленная мощность (EMaS_M_POW), индексы: 173
        PresenceOfCurrentWhenRelayIsSwitchedOff, // Наличие тока при выключенном реле (EMaS_IR), индексы: 174
        OperationOfElectronicSealOfCabinetDoor, // Срабатывание электронной пломбы дверцы шкафа (EMaS_YAL), индексы: 175
        RfFieldExposure, // Воздействие поля радиочастот на счетчик (EMaS_RF), индексы: 176

        // Журнал событий "Доступ"
        ProgrammMemmoryUnit, // БПП (EMaS_MEM), индексы: 177
        CoreClockSystem, // Тактирование ядра системы (EMaS_CLK), индексы: 178
        ClockTimingSystem,

        // Журнал событий "Изменение состояния реле баланса"
        IncorrectPasswordBlocking, // Блокировка доступа при неверном пароле (EMtrS_ACC_BL), индексы: 180

        // Журнал событий "Обновление ПО счетчика"
        FirmwareVerificationFailed, // Контрольная сумма прошивки не совпадает (EMtrS_PRG_CRC), индексы: 181

        // Журнал событий "Онлайн значения времени между корректировками параметров счетчика"
        ChangingAunticationKeyForLowSecurity, // Изменения ключа аутентификации для НУ (EMtrS_AKEY_1), индексы: 182
        ClearingInitiativeExitFlags, // Очистка флагов инициативного выхода (EMtrS_SBREL_CLRQFLAG), индексы: 183
        ChangingTimeoutForHdlcConnection, // Изменения таймаута для связи HDLC (EMtrS_HDLC_TO), индексы: 184
        ChangingHoursOfHighLoads, // Изменения часов пиковых нагрузок (EMtrS_PEAKHOURS), индексы: 185
        ChangingMaximumControlHours, // Изменения часов максимального контроля (EMtrS_OVERHOURS), индексы: 186
        ChangingWiringDiagram, // Изменения схемы подключения (EMtrS_CNCTYPE), индексы: 187
        ChangingTelemetryMode2, // Изменения режима телеметрии 2 (EMtrS_T2_MODE), индексы: 188
        ChangingTelemetryMode3, // Изменения режима телеметрии 3 (EMtrS_T3_MODE), индексы: 189
        ChangingTelemetryMode4, // Изменения режима телеметрии 4 (EMtrS_T4_MODE), индексы: 190
        ChangingDisconnectionModeOfRelayWhenOpeningCover, // Изменения режима отключения реле при открытия крышки (EMtrS_CAPERM), индексы: 191
        ChangingActiveCommunicationProfileSettingForCommunicationPorts, // Изменения настройки профиля активации связи для коммуникационных портов (EMtrS_ACT_PROF), индексы: 192

        // Журнал событий "Перезапись журналов событий"
        ClearingNetworkQualityLogForBillingPeriod, // Очистка журнала событий по качеству сети за расчетный период (EMtrS_SQBPDAYCLR), индексы: 193

        // Журнал событий "Контроль управления питанием"
        ChangeThresholdValueOverTimeReactivePowerFactorForAllPhases, // Изменения порогового значения для tg алл фаз за время превышения мощности (EMtrS_TGTHRLD), индексы: 194
        ThresholdChangeOverTimeDifferentialCurrent, // Изменения порогового значения за время дифференциального тока (EMtrS_CURRENT_THRLD), индексы: 195
        ThresholdChangeOverTimeCoefficientOfAsymmetryInReverseSequence, // Изменения порогового значения за время коэффициента асимметрии в обратной последовательности (EMtrS_U2_THRLD), индексы: 196

        // Журнал событий "Изменение состояния реле баланса"
        ChangingAddressOrBaudrateP1, // Изменен адрес или скорость порта 1 (EMtrS_PCLA), индексы: 197
        ChangeAddressOrBaudrateP4, // Изменен адрес или скорость порта 4 (EMtrS_DCLA), индексы: 198
        ChangingLoadRelayTripEventFilter, // Изменен фильтр событий отключения реле нагрузки (EMtrS_PEF) , индексы: 199
        ChangingLoadRelayEventMonitor, // Изменен монитор событий реле нагрузки (EMtrS_ClrQLF), индексы: 200

        // Конфигурация значимых событий
        ChangingEnergyMeteringSetting, // Изменена настройка учета энергии (0x0000600F) (2736f9f1-7fb1-11ec-8e67-d38d74118a50), индексы: 201
        ChangingFrequencyDeviationThreshold, // Изменен порог отклонения частоты (0x00006004) (27385d90-7fb1-11ec-90f4-1710c99586de), индексы: 202
        ChangingThresholdActivePowerControlInIntegrationInterval, // Изменен пороговый контроль активной мощности в интервале интегрирования (0x00006006) (273a4c7f-7fb1-11ec-ad4e-e151c6cf5f12), индексы: 203
        ChangingThresholdActivePowerControlAtIntegrationIntervalDuringPeakHours, // Изменен пороговый контроль активной мощности в интервале интегрирования во время часов пиковых нагрузок (0x00006008) (273bae6c-7fb1-11ec-9116-392a6af6fb32), индексы: 204
        ChangingFreezeFrameTime, // Изменено время кадра замораживания (0x00005FDD) (273dc754-7fb1-11ec-bd4d-c3b40b42d1d9), индексы: 205

        // не попадает ни в одну категорию, но относится к СЗС
        RelayEventMonitor, // Монитор событий реле (0x00006001) (0_0:96.239.1), индексы: 206

        AlarmRelayEventMonitor1, // Монитор событий реле аварий 1 (0x00006076) (0_0:96.239.7), индексы: 207
        AlarmRelayEventMonitor2, // Монитор событий реле аварий 2 (0x00006078) (0_0:96.239.8), индексы: 208
        AlarmRelayEventMonitor3, // Монитор событий реле аварий 3 (0x0000607a) (0_0:96.239.9), индексы: 209
        AlarmRelayEventMonitor4, // Монитор событий реле аварий 4 (0x0000607c) (0_0:96.239.10), индексы: 210

        // Изменение состояния реле баланса
        ModifyingRelayArbiterParameters, // Изменение параметров арбитра реле (0x0000623a) (EMtrS_RL_ARB), индексы: 211
        ModifyingAlarmRelayArbiterParameters1, // Изменение параметров арбитра реле аварий 1 (0x00006266) (EMtrS_ALR1_ARB), индексы: 212
        ModifyingAlarmRelayArbiterParameters2, // Изменение параметров арбитра реле аварий 2 (0x0000626e) (EMtrS_ALR2_ARB), индексы: 213
        ModifyingAlarmRelayArbiterParameters3, // Изменение параметров арбитра реле аварий 3 (0x00006276) (EMtrS_ALR3_ARB), индексы: 214
        ModifyingAlarmRelayArbiterParameters4, // Изменение параметров арбитра реле аварий 4 (0x0000627e) (EMtrS_ALR4_ARB), индексы: 215

        // Конфигурация значимых событий
        ChangingAlarmRelayEventFilter1, // Изменен фильтр событий реле аварий 1 (0x0000602b) (27412fe9-7fb1-11ec-aa5b-95963b029617), индексы: 216
        ChangingAlarmRelayEventFilter2, // Изменен фильтр событий реле аварий 2 (0x00006033) (274224fc-7fb1-11ec-892c-e5f0048457dd), индексы: 217
        ChangingAlarmRelayEventFilter3, // Изменен фильтр событий реле аварий 3 (0x0000603b) (27431e67-7fb1-11ec-856d-9d267ff20dda), индексы: 218
        ChangingAlarmRelayEventFilter4, // Изменен фильтр событий реле аварий 4 (0x00006043) (27441e1c-7fb1-11ec-a6b0-f73bf74ab1b8), индексы: 219
        ChangingControlModeOfAlarmRelay1, // Изменен режим управления реле аварий 1 (0x00006033) (274711a1-7fb1-11ec-a297-09aa8bf87025), индексы: 220
        ChangingControlModeOfAlarmRelay2, // Изменен режим управления реле аварий 2 (0x0000603d) (274913e0-7fb1-11ec-8c24-192cbd7c88da), индексы: 221
        ChangingControlModeOfAlarmRelay3, // Изменен режим управления реле аварий 3 (0x00006047) (274a007f-7fb1-11ec-9dff-afaa2242dd50), индексы: 222
        ChangingControlModeOfAlarmRelay4, // Изменен режим управления реле аварий 4 (0x00006051) (274b8664-7fb1-11ec-b638-4bbbe88871aa), индексы: 223
        // Журнал событий "Изменение режима управления реле"
        ChangeAlarmRelayContactType, // Изменение типа контактов реле аварий (0x000061fa) (EMtrS_EXP_TYPE), индексы: 224
        // Журнал событий "Изменение состояния реле баланса"
        ChangeTimeoutTcpConnectionP1, // Изменен таймаут TCP-соединения 1 (0x000062d4) (EMtrS_P1_T), индексы: 225
        ChangeTimeoutTcpConnectionP2, // Изменен таймаут TCP-соединения 2 (0x000062dc) (EMtrS_P2_T), индексы: 226
        ChangeTimeoutTcpConnectionP3, // Изменен таймаут TCP-соединения 3 (0x000062e4) (EMtrS_P3_T), индексы: 227
        ChangeTimeoutTcpConnectionP4, // Изменен таймаут TCP-соединения 4 (0x000062ec) (EMtrS_P4_T), индексы: 228

        // Конфигурация значимых событий
        ClearingTangentExceedingThresholdOnIntegrationIntervalProfile, // Очистка: Превышении порогового значения tg на профиле интервала интегрирования (0x00005fb2) (274b80b4-7fb1-11ec-9268-05d547429de9), индексы: 229

        // Перезапись журналов событий
        ClearingTimeCorrectionProfile, // Очистка: Журнал событий по корректировке времени (0x000061cf) (EMtrS_TADJPRCLR), индексы: 230

        // Конфигурация значимых событий
        ClearingYearProfile, // Очистка: Годового профиля (0x00005fab) (274bc1ac-7fb1-11ec-aba4-d7232c555259), индексы: 231

        // Перезапись журналов событий
        ClearingPowerControlProfile, // Очистка: Журнал событий по управлению питанием (0x000063e0) (EMtrS_EPSPRCLR), индексы: 232

        // Конфигурация значимых событий
        ClearingBatteriesProfile, // Очистка: профиля Батарей (0x00005f9e) (274ca896-7fb1-11ec-9427-776244e1d8ef), индексы: 233

        // Перезапись журналов событий
        ClearingLoadRelayBlockerControlProfile, // Очистка: Журнала событий по управлению блокировкой реле нагрузки (0x00006401) (EMtrS_RL_OUTWAY_PRCLR), индексы: 234

        // Конфигурация значимых событий
        ClearingTemperatureMonitoringProfile, // Очистка: Профиля мониторинга температуры (0x00005f95) (274d1ecf-7fb1-11ec-ae6a-89f59f691131), индексы: 235

        // Перезапись журналов событий
        ClearingPhaseAVoltageDeviationLog, // Очистка: Журнал событий по отклонению напряжения Фаза А (0x00006050) (EMtrS_SQP_U1PRCLR), индексы: 236
        ClearingPhaseBVoltageDeviationLog, // Очистка: Журнал событий по отклонению напряжения Фаза B (0x00006051) (EMtrS_SQP_U2PRCLR), индексы: 237
        ClearingPhaseCVoltageDeviationLog, // Очистка: Журнал событий по отклонению напряжения Фаза C (0x00006052) (EMtrS_SQP_U3PRCLR), индексы: 238
        ClearingABLineVoltageDeviationLog, // Очистка: Журнал событий по отклонению напряжения AB-линия (0x00006053) (EMtrS_SQP_U4PRCLR), индексы: 239
        ClearingBCLineVoltageDeviationLog, // Очистка: Журнал событий по отклонению напряжения BC-линия (0x00006054) (EMtrS_SQP_U5PRCLR), индексы: 240
        ClearingCALineVoltageDeviationLog, // Очистка: Журнал событий по отклонению напряжения CA-линия (0x00006055) (EMtrS_SQP_U6PRCLR), индексы: 241
        ClearingOvervoltageProfile, // Очистка: Журнал событий по перенапряжению (0x00006056) (EMtrS_SQP_OVRPRCLR), индексы: 242
        ClearingVoltageInterruptionProfile, // Очистка: Журнал событий по прерыванию напряжения (0x00006057) (EMtrS_SQP_VIPRCLR), индексы: 243

        // Конфигурация значимых событий
        ClearingTelesignalizationProfile, // Очистка: профиля Телесигнализации (0x00005f44) (274efcea-7fb1-11ec-8361-f3430813f309), индексы: 244

        // Перезапись журналов событий
        ClearingNetworkErrorProfile, // Очистка: Журнала событий по ошибке сети (0x00006059) (EMtrS_SQP_FAILPRCLR), индексы: 245

        // Конфигурация значимых событий
        ZeroSequenceThresholdChangeMaximumValue, // Изменение максимального значения порога нулевой последовательности (0x000061F2) (274fee95-7fb1-11ec-b9be-b15a0fe918a6), индексы: 246
        ZeroSequenceThresholdChangeEvent, // Изменение события порога нулевой последовательности (0x000061FE) (274fee97-7fb1-11ec-ade4-8d4a43c851cd), индексы: 247
        ZeroSequenceThresholdChangePUSH, // Изменение порога нулевой последовательностина PUSH (0x0000623A) (274fee99-7fb1-11ec-ba39-f110c74a3dc4), индексы: 248
        VoltageThresholdChangeMinimumValue, // Изменение минимального значения порога напряжения (0x00006556) (274fe813-7fb1-11ec-9c5e-c702fef7877d), индексы: 249
        VoltageThresholdChangeEvent, // Изменение события порога напряжения (0x00006252) (274fe815-7fb1-11ec-aeb3-3374b897d4c9), индексы: 250
        VoltageThresholdChangePUSH, // Изменение порога напряжениона PUSH (0x0000623A) (274fe817-7fb1-11ec-95a5-6db0765a6fff), индексы: 251
        ChangingVoltageThresholdReverseSequenceMaximumValue, // Изменено максимальное значение порога напряжения обратной последовательности (0x000061C0) (274fff8e-7fb1-11ec-bcd2-353ecda36ac1), индексы: 252
        ChangingVoltageThresholdReverseSequenceTimeEvent, // Изменено время инициации порога напряжения обратной последовательности (0x000061CC) (274fff90-7fb1-11ec-9a7f-9f3580611a6b), индексы: 253
        ChangingVoltageThresholdReverseSequenceTimeForPUSH, // Изменено время инициации порога напряжения обратной последовательности для PUSH (0x00006208) (274fff92-7fb1-11ec-be81-e7170a1b524f), индексы: 254
        CrimpingElectronicSeals, // Обжим электронных пломб (0x00001000) (2752e26d-7fb1-11ec-a5bf-9d4b851d1a86), индексы: 255
        // Перезапись журналов событий
        ClearingFixationOfEventsOfField, // Очистка: Журнала фиксации событий магнитного поля (0x000061b5) (EMtrS_MAGNPRCLR), индексы: 256

        // Конфигурация значимых событий
        ChangingTimezone, // Изменение часового пояса (0x00005ec4) (27445933-7fb1-11ec-85a6-cb232b1572a2), индексы: 257
        ChangingOrderLCDAutoscrollMode, // Изменен порядок режима автопрокрутки ЖК (0x00005f6c) (27475780-7fb1-11ec-98dc-5191e073f85b), индексы: 258
        ChangingOrderLCDButtonMode, // Изменен порядок режима ЖК-кнопки (0x00005f73) (27484e59-7fb1-11ec-94f0-7b33a0bebac6), индексы: 259
        ChangingCurrentLimitLevel, // Изменение уровня ограничения тока (0x00005f83) (274ba0ac-7fb1-11ec-9ac7-7fdd90c5b529), индексы: 260
        ChangingVoltageLimitLevel, // Изменен уровень ограничения напряжения (0x00005f8a) (2749581f-7fb1-11ec-8c0c-e7adbf5bdc9d), индексы: 261
        EmergencyTariffNumber, // запас количества тарифов для эварий (0x00005ef0) (273fd552-7fb1-11ec-aee7-d9bd367aba02), индексы: 262

        // Журнал событий "Качество сети"
        NetworkQualityBits, // Выход за предел по качеству сети (SQN_EMaS_SQBSTREVENT) (EMtrS_SQBITHIST), индексы: 263

        // Конфигурация значимых событий
        TgThresholdIntegrationInterval, // Превышение порогового значения TG на интервале интегрирования (0x00005fba) (274ab33e-7fb1-11ec-9b52-698f8cae1351), индексы: 264
        ExceedingSpecifiedActivePowerLevelOnIntegrationInterval2, // Превышение заданного уровня активной мощности на интервале интегрирования 2 (0x00005E24) (EMtrS_PTHRLD2), индексы: 265
        ExceedingSpecifiedActivePowerLevelAtIntegrationInterval2DuringPeakLoadHours, // Превышение заданного уровня активной мощности на интервале интегрирования 2 во время часов пиковых нагрузок (0x00005f00) (EMtrS_PPTHRLD2), индексы: 266
        // Управление блокировкой реле нагрузки
        RelayBlockOn, // Блокировка реле включена (0xFFC81103) (EMtrS_RLBLK_ON), индексы: 267
        RelayBLockOff, // Блокировка реле выключена (0xFFC81102) (EMtrS_RLBLK_OFF), индексы: 268
        // Конфигурация значимых событий
        PowerCoeffMaxValueOnIntegrationInterval2, // Максимальное значение коэффициента мощности на интервале интегрирования 2 (0x00005FC3) (EMtrS_PCMXTHRLD2), индексы: 269
    }
}
