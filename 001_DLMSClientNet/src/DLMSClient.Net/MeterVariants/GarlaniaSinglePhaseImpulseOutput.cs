/*
 * Wraps a single-phase impulse-output mode byte in an enum and lists every selectable mode with a
 * translated caption. The byte is stored as an enum value and read back with GetSelected.
 * GetAllModels pairs each mode with its caption, looked up in AppTranslator under the current
 * language key.
 */
using DLMSClient.Net.BaseTypes;

namespace DLMSClient.Net.MeterVariants
{
    public class GarlaniaSinglePhaseImpulseOutput : IImpulseOutputs
    {
        public enum GarlaniaSinglePhaseImpulseMode : byte
        {
            ATelemetry = 0x01,
            RTelemetry = 0x02,
            AVerification = 0x03,
            RVerification = 0x04,
            LoadControl = 0x05,
            Clk = 0x06  
        }

        public GarlaniaSinglePhaseImpulseMode Value { get; set; }

        /// <summary>
        /// The cast does not check that the byte is a defined mode, so 0x07 is stored as is and
        /// GetSelected returns 7 unchanged.
        /// </summary>
        public GarlaniaSinglePhaseImpulseOutput(byte value)
        {
            Value = (GarlaniaSinglePhaseImpulseMode)value;
        }

        /// <summary>
        /// Builds a new array on every call and reads each caption when called, so a change of
        /// language key shows on the next call.
        /// </summary>
        public ImpulseOutputModel[] GetAllModels()
        {
            return new ImpulseOutputModel[]
            {
                new ImpulseOutputModel(GarlaniaSinglePhaseImpulseMode.ATelemetry,(string)AppTranslator.AllTranslatedContent["|A| телеметрия (500имп*кВтч)"][AppTranslator.LanguageKey]),
                new ImpulseOutputModel(GarlaniaSinglePhaseImpulseMode.RTelemetry, (string)AppTranslator.AllTranslatedContent["|R| телеметрия (500имп*кВарч)"][AppTranslator.LanguageKey]),
                new ImpulseOutputModel(GarlaniaSinglePhaseImpulseMode.AVerification, (string)AppTranslator.AllTranslatedContent["|A| поверка (10000имп*кВтч)"][AppTranslator.LanguageKey]),
                new ImpulseOutputModel(GarlaniaSinglePhaseImpulseMode.RVerification, (string)AppTranslator.AllTranslatedContent["|R| поверка (10000имп*кВарч)"][AppTranslator.LanguageKey]),
                new ImpulseOutputModel(GarlaniaSinglePhaseImpulseMode.LoadControl, (string)AppTranslator.AllTranslatedContent["Управление нагрузкой"][AppTranslator.LanguageKey]),
                new ImpulseOutputModel(GarlaniaSinglePhaseImpulseMode.Clk,(string)AppTranslator.AllTranslatedContent["Выход 1 Гц"][AppTranslator.LanguageKey])
            };
        }

        public byte GetSelected()=> (byte)Value;
    }
}
