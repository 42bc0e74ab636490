using System;
using System.Security.Cryptography.X509Certificates;

namespace StemReportLibrary
{
    public class PqpProfileRecord : ICloneable
    {
        /// <summary>
        /// Напряжение фазы А (В)
        /// </summary>
        public double VoltageA { get; set; }
        /// <summary>
        /// Напряжение фазы B (В)
        /// </summary>
        public double VoltageB { get; set; }
        /// <summary>
        /// Напряжение фазы С (В)
        /// </summary>
        public double VoltageC { get; set; }

        /// <summary>
        /// Межфазное напряжение Uab (В)
        /// </summary>
        public double InterphaseVoltageAb { get; set; }
        /// <summary>
        /// Межфазное напряжение Ubc (В)
        /// </summary>
        public double InterphaseVoltageBc { get; set; }
        /// <summary>
        /// Межфазное напряжение Uca (В)
        /// </summary>
        public double InterphaseVoltageCa { get; set; }

        /// <summary>
        /// Положительное отклонение напряжения φA (В)
        /// </summary>
        public double PositiveVoltageDeviationA { get; set; }
        /// <summary>
        /// Положительное отклонение напряжения φB (В)
        /// </summary>
        public double PositiveVoltageDeviationB { get; set; }
        /// <summary>
        /// Положительное отклонение напряжения φC (В)
        /// </summary>
        public double PositiveVoltageDeviationC { get; set; }

        /// <summary>
        /// Отрицательное отклонение напряжения φA (В)
        /// </summary>
        public double NegativeVoltageDeviationA { get; set; }
        /// <summary>
        /// Отрицательное отклонение напряжения φB (В)
        /// </summary>
        public double NegativeVoltageDeviationB { get; set; }
        /// <summary>
        /// Отрицательное отклонение напряжения φC (В)
        /// </summary>
        public double NegativeVoltageDeviationC { get; set; }

        /// <summary>
        /// Ток фазы А (A)
        /// </summary>
        public double AmperageA { get; set; }
        /// <summary>
        /// Ток фазы В (A)
        /// </summary>
        public double AmperageB { get; set; }
        /// <summary>
        /// Ток фазы C (A)
        /// </summary>
        public double AmperageC { get; set; }

        /// <summary>
        /// Активная мощность фазы А (кВт)
        /// </summary>
        public double ActivePowerA { get; set; }
        /// <summary>
        /// Активная мощность фазы В (кВт)
        /// </summary>
        public double ActivePowerB { get; set; }
        /// <summary>
        /// Активная мощность фазы С (кВт)
        /// </summary>
        public double ActivePowerC { get; set; }

        /// <summary>
        /// Реактивная мощность фазы А (кВар)
        /// </summary>
        public double ReactivePowerA { get; set; }
        /// <summary>
        /// Реактивная мощность фазы В (кВар)
        /// </summary>
        public double ReactivePowerB { get; set; }
        /// <summary>
        /// Реактивная мощность фазы С (кВар)
        /// </summary>
        public double ReactivePowerC { get; set; }

        /// <summary>
        /// Полная фазная мощность А (кВа)
        /// </summary>
        public double FullPowerA { get; set; }
        /// <summary>
        /// Полная фазная мощность B (кВа)
        /// </summary>
        public double FullPowerB { get; set; }
        /// <summary>
        /// Полная фазная мощность C (кВа)
        /// </summary>
        public double FullPowerC { get; set; }

        /// <summary>
        /// Коэффициент несимметрии напряжений по нулевой последовательности K0U
        /// </summary>
        public double ZeroVoltageUnbalanceCoefficient { get; set; }
        /// <summary>
        /// Коэффициент несимметрии напряжений по обратной последовательности K2U
        /// </summary>
        public double ReverseVoltageUnbalanceCoefficient { get; set; }

        /// <summary>
        /// Усредненная дата
        /// </summary>
        public DateTime Date { get; set; }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
