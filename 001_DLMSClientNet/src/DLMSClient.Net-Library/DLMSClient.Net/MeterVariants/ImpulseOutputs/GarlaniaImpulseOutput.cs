using DLMSClient.Net.BaseTypes;

namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Импульсный выход
    /// </summary>
    public class GarlaniaImpulseOutput : IImpulseOutputs
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="value"></param>
        public GarlaniaImpulseOutput(byte value)
        {
            Value = (GarlaniaImpulseMode)value;
        }

        /// <summary>
        /// Режимы работы импульсного выхода
        /// </summary>
        public enum GarlaniaImpulseMode : byte
        {
            /// <summary>
            /// А телеметрия (5000имп*кВтч) , R телеметрия (5000имп*кВарч)
            /// </summary>
            Telemetry = 1,

            /// <summary>
            /// А поверка(160000имп*кВтч), R поверка (160000имп*кВарч)
            /// </summary>
            Verification = 2,

            /// <summary>
            /// Выход управления нагрузкой и секундные импульсы на выходе
            /// </summary>
            Clk = 3,

            /// <summary>
            /// Состояние выхода 1 и выхода 2
            /// </summary>
            Output = 4
        }

        /// <summary>
        /// Текущее значение управления
        /// </summary>
        public GarlaniaImpulseMode Value
        {
            get;
            set;
        }

        /// <summary>
        /// Получить все возможные режимы
        /// </summary>
        /// <returns></returns>
        public ImpulseOutputModel[] GetAllModels()
        {
             return new ImpulseOutputModel[] { new ImpulseOutputModel(GarlaniaImpulseMode.Telemetry, AppTranslator.GetTranslatedString("|A| телеметрия (5000имп*кВтч)") + "; " +( AppTranslator.GetTranslatedString("|R| телеметрия (5000имп*кВарч)"))),
                                      new ImpulseOutputModel(GarlaniaImpulseMode.Verification, AppTranslator.GetTranslatedString("|A| поверка (160000имп*кВтч)")+ "; " + AppTranslator.GetTranslatedString("|R|поверка (160000имп*кВарч)")),
                                      new ImpulseOutputModel(GarlaniaImpulseMode.Clk, AppTranslator.GetTranslatedString("Управление нагрузкой") + "; "  + AppTranslator.GetTranslatedString("Выход 1 Гц")),
                                      new ImpulseOutputModel(GarlaniaImpulseMode.Output, AppTranslator.GetTranslatedString("Выход 1")+ "; " + AppTranslator.GetTranslatedString("Выход 2")) };
        }

        /// <summary>
        /// Получить выбранный режим
        /// </summary>
        public byte GetSelected()
        {
            return (byte)Value;
        }
    }
}
