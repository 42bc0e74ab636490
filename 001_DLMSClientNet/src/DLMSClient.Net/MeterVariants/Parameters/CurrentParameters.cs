using System.Linq;

namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Класс с данными о токах, напряжениях и другими параметрами профиля
    /// </summary>
    public class CurrentParametersProfile
    {
        #region Свойства
        /// <summary>
        /// Ток
        /// </summary>
        public double?[] Amperage { get; internal set; }

        /// <summary>
        /// Напряжение
        /// </summary>
        public double?[] Voltage { get; internal set; }

        /// <summary>
        /// Активная мощность
        /// </summary>
        public double?[] ActivePower { get; internal set; }

        /// <summary>
        /// Реактивная мощность
        /// </summary>
        public double?[] ReactivePower { get; internal set; }

        /// <summary>
        /// Полная мощность
        /// </summary>
        public double?[] FullPower { get; internal set; }

        /// <summary>
        /// Коэффициент мощности
        /// </summary>
        public double?[] PowerCoefficient { get; internal set; }

        /// <summary>
        /// Связанное с фазой напряжение
        /// </summary>
        public double?[] InphaseVoltage { get; internal set; }

        /// <summary>
        /// Частота
        /// </summary>
        public double? Frequency { get; internal set; }

        /// <summary>
        /// Угол между векторами Ua и Ub
        /// </summary>
        public double? UaUbAngle { get; internal set; }

        /// <summary>
        /// Угол между векторами Ua и Uc
        /// </summary>
        public double? UaUcAngle { get; internal set; }

        /// <summary>
        /// Ток в нулевом проводе
        /// </summary>
        public double? ZeroWireAmperage { get; internal set; }

        /// <summary>
        /// Дифференциальный ток
        /// </summary>
        public double? DifferentialCurrent { get; internal set; }
        #endregion

        #region Методы
        /// <summary>
        /// Применение коэффициентов трансформации по напряжению и току
        /// </summary>
        /// <param name="voltageTransformation">Коэффициент трансформации по напряжению</param>
        /// <param name="amperageTransformation">Коэффициент трансформации по току</param>
        public void ApplyTransforamtion(uint voltageTransformation, uint amperageTransformation)
        {
            Amperage = Amperage?.Select(am => am * amperageTransformation).ToArray();
            Voltage = Voltage?.Select(am => am * voltageTransformation).ToArray();

            var fullTransformation = voltageTransformation * amperageTransformation;

            ActivePower = ActivePower?.Select(am => am * fullTransformation).ToArray();
            ReactivePower = ReactivePower?.Select(am => am * fullTransformation).ToArray();
            FullPower = FullPower?.Select(am => am * fullTransformation).ToArray();

            InphaseVoltage = InphaseVoltage?.Select(am => am * voltageTransformation).ToArray();

            ZeroWireAmperage = ZeroWireAmperage * amperageTransformation;
            DifferentialCurrent = DifferentialCurrent * amperageTransformation;
        }
            #endregion
        }

    /// <summary>
    /// Класс, содержащий расширенный набор параметров профиля тока, напряжений и т.д.
    /// </summary>
    public class CurrentParametersProfileExtended : CurrentParametersProfile
    {
        #region Свойства
        /// <summary>
        /// Тангенс
        /// </summary>
        public double?[] Tan { get; internal set; }
        #endregion Свойства
    }

    /// <summary>
    /// Класс с параметрами, характерезующими качество электроэнергии
    /// </summary>
    public class CurrentQuality
    {
        /// <summary>
        /// Ток нейтрали
        /// </summary>
        public double? CurrentReactive { get; internal set; }

        /// <summary>
        /// Обратный коэффициент
        /// </summary>
        public double? ReverseUnsimmetryCoef { get; internal set; }

        /// <summary>
        /// Нулевой коэффициент
        /// </summary>
        public double? ZeroUnsimmetryCoef { get; internal set; }

        /// <summary>
        /// Кратковременная 0,5 сек фликер - доза фазы А
        /// </summary>
        public double? FlickerA { get; internal set; }

        /// <summary>
        /// Кратковременная 0,5 сек фликер - доза фазы B
        /// </summary>
        public double? FlickerB { get; internal set; }

        /// <summary>
        /// Кратковременная 0,5 сек фликер - доза фазы C
        /// </summary>
        public double? FlickerC { get; internal set; }

        /// <summary>
        /// Время превышения верхнего порога U полож. откл. текущая зона
        /// </summary>
        public double? HighZoneDuration { get; internal set; }

        /// <summary>
        /// Время превышения нижнего порога U полож. откл. текущая зона
        /// </summary>
        public double? LowZoneDuration { get; internal set; }

        /// <summary>
        /// Значение максимального положительного отклонения нижней зоны
        /// </summary>
        public double? LowZoneMaxValue { get; internal set; }

        /// <summary>
        /// Значение максимального положительного отклонения верхней зоны
        /// </summary>
        public double? HighZoneMaxValue { get; internal set; }

        /// <summary>
        /// Длительность
        /// </summary>
        public double? CurrentDuration { get; internal set; }

        /// <summary>
        /// Номер зоны для записи длительности
        /// </summary>
        public byte? CurrentDayZone { get; internal set; }

        /// <summary>
        /// Положительное отклонение напряжения с фазы A (0.01 В)
        /// </summary>
        public double? PositiveDeviationPhaseA { get; internal set; }

        /// <summary>
        /// Положительное отклонение напряжения с фазы B (0.01 В)
        /// </summary>
        public double? PositiveDeviationPhaseB { get; internal set; }

        /// <summary>
        /// Положительное отклонение напряжения с фазы C (0.01 В)
        /// </summary>
        public double? PositiveDeviationPhaseC { get; internal set; }

        /// <summary>
        /// Отрицательное отклонение напряжения с фазы A (0.01 В)
        /// </summary>
        public double? NegativeDeviationPhaseA { get; internal set; }

        /// <summary>
        /// Отрицательное отклонение напряжения с фазы B (0.01 В)
        /// </summary>
        public double? NegativeDeviationPhaseB { get; internal set; }

        /// <summary>
        /// Отрицательное отклонение напряжения с фазы C (0.01 В)
        /// </summary>
        public double? NegativeDeviationPhaseC { get; internal set; }

        /// <summary>
        /// Положительное отклонение напряжения с фазы A в процентах
        /// </summary>
        public double? PositiveDeviationPhaseAPercent { get; internal set; }

        /// <summary>
        /// Положительное отклонение напряжения с фазы B в процентах
        /// </summary>
        public double? PositiveDeviationPhaseBPercent { get; internal set; }

        /// <summary>
        /// Положительное отклонение напряжения с фазы C в процентах
        /// </summary>
        public double? PositiveDeviationPhaseCPercent { get; internal set; }

        /// <summary>
        /// Отрицательное отклонение напряжения с фазы A в процентах
        /// </summary>
        public double? NegativeDeviationPhaseAPercent { get; internal set; }

        /// <summary>
        /// Отрицательное отклонение напряжения с фазы B в процентах
        /// </summary>
        public double? NegativeDeviationPhaseBPercent { get; internal set; }

        /// <summary>
        /// Отрицательное отклонение напряжения с фазы C в процентах
        /// </summary>
        public double? NegativeDeviationPhaseCPercent { get; internal set; }
    }

    /// <summary>
    /// Класс с сервисными параметрами качества электроэнергии
    /// </summary>
    public class CurrrentQuilityParameters
    {
        /// <summary>
        /// Обратный коэффициент несимметрии
        /// </summary>
        public double? ReverseUnsimmetry { get; set; }

        /// <summary>
        /// Нулевой коэффициент несимметрии
        /// </summary>
        public double? ZeroUnsimmetry { get; set; }

        /// <summary>
        /// Короткий фликер-метр
        /// </summary>
        public double?[] Flicker { get; set; }
    }
}
