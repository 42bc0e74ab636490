using System.Collections.Generic;
using Gurux.DLMS;

namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Класс, описывающий накопленную энергию для всех тарифов
    /// </summary>
    public class EnergyReport
    {
        /// <summary>
        /// Время формирования суммарной и посуточной энергии
        /// </summary>
        public GXDateTime TimeStamp { get; set; }

        /// <summary>
        /// Обобщенная энергия
        /// </summary>
        public TariffEnergy SummaryEnergy
        {
            get;
            set;
        } = new TariffEnergy();

        /// <summary>
        /// Энергия по типам тарифов
        /// </summary>
        public List<TariffEnergy> EnergyByTariffs
        {
            get;
            set;
        } = new List<TariffEnergy>();

        /// <summary>
        /// Потери в трансформаторе (Вт)
        /// </summary>
        public double? TransformLosses
        {
            get;
            set;
        }

        /// <summary>
        /// Потери в линии (Вт)
        /// </summary>
        public double? LineLosses
        {
            get;
            set;
        }

        /// <summary>
        /// Коэффициэнт трансформации по току
        /// </summary>
        public uint AmperageTransformationCoeff { get; set; }

        /// <summary>
        /// Коэффициэнт трансформации по напряжению
        /// </summary>
        public uint VoltageTransformationCoeff { get; set; }

        /// <summary>
        /// Применение коэффициентов трансформации
        /// </summary>
        public void ApplyTransformation()
        {
            var totalTransofrmCoeff = AmperageTransformationCoeff * VoltageTransformationCoeff;
            LineLosses *= totalTransofrmCoeff;
            TransformLosses *= totalTransofrmCoeff;
            SummaryEnergy?.ApplyTransformation(new FractionalNumber(totalTransofrmCoeff, 0, 3));
            EnergyByTariffs?.ForEach(energy => energy.ApplyTransformation(new FractionalNumber(totalTransofrmCoeff, 0, 3)));
        }
    }
}
