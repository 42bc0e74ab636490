/*
 * Keeps a meter's passport fields as display strings keyed by an enum, with a translated title for
 * each field. The static title table fixes the set of fields, and each new instance starts with
 * "-" for every one of them. Readers call AddObject with each read result. Because the model is
 * built with throwIfError true, a failed result stores "-", merges its errors and then throws
 * ResponseError. GetDictionary then turns the values into a title-to-value map for display.
 */
using DLMSClient.Net.BaseTypes;
using System.Collections.Generic;
using System.Linq;

namespace DLMSClient.Net.MeterVariants
{
    public class PassportDataModel : ResponseBaseClass
    {
        public enum PassportDataField
        {
            Serial,
            MeterType,
            ProductionDate,
            Clock,
            MetrologicalSoftwareVersion,
            VersionPu,
            VersionMi,
            CurrentTariff,
            CRC,
            TransformatonCoeficentAmperage,
            TransformatonCoeficentVoltage,
            Producer,
            FirmwareName,
            SpodesVersion,
            SpodesExtendedVersion,
            SwitchingScheme,
            CRC_insignificant,
            SoftwareVersion_insignificant,
            /// <summary>
            /// These aliases share the numeric value of earlier members, so they address the same
            /// dictionary entry as VersionPu and the two transformation-coefficient fields.
            /// </summary>
            SoftwareVersion = VersionPu,
            Transformator_current = TransformatonCoeficentAmperage,
            Transformator_voltage = TransformatonCoeficentVoltage
        }

        private static string _defaultValue = "-";
        /// <summary>
        /// Static, so the titles are translated once, under whatever language key is set when the
        /// type is first used. Every distinct enum value has an entry here, and that keeps the
        /// lookups in GetDictionary from failing.
        /// </summary>
        private static Dictionary<PassportDataField, string> _fieldTitles = new Dictionary<PassportDataField, string>()
        {
            {PassportDataField.Clock, (string)AppTranslator.AllTranslatedContent["Время"][AppTranslator.LanguageKey] },
            {PassportDataField.Serial, (string)AppTranslator.AllTranslatedContent["Серийный номер"][AppTranslator.LanguageKey] },
            {PassportDataField.MeterType, (string)AppTranslator.AllTranslatedContent["Тип счетчика"][AppTranslator.LanguageKey] },
            {PassportDataField.ProductionDate, (string)AppTranslator.AllTranslatedContent["Дата выпуска счетчика"][AppTranslator.LanguageKey]},
            {PassportDataField.Producer, (string)AppTranslator.AllTranslatedContent["Производитель"][AppTranslator.LanguageKey]},
            {PassportDataField.MetrologicalSoftwareVersion, (string)AppTranslator.AllTranslatedContent["Версия метрологического ПО"][AppTranslator.LanguageKey]},
            {PassportDataField.VersionPu, (string)AppTranslator.AllTranslatedContent["Версия ПУ"][AppTranslator.LanguageKey] },
            {PassportDataField.VersionMi, (string)AppTranslator.AllTranslatedContent["Версия МИ"][AppTranslator.LanguageKey]},
            {PassportDataField.SoftwareVersion_insignificant, (string)AppTranslator.AllTranslatedContent["Версия метрологически незначимой части ПО"][AppTranslator.LanguageKey] },
            {PassportDataField.CurrentTariff, (string)AppTranslator.AllTranslatedContent["Текущий тариф"][AppTranslator.LanguageKey] },
            {PassportDataField.CRC, (string)AppTranslator.AllTranslatedContent["Контрольная сумма метрологического ПО"][AppTranslator.LanguageKey] },
            {PassportDataField.CRC_insignificant, (string)AppTranslator.AllTranslatedContent["Контрольная сумма метрологически незначимого ПО"][AppTranslator.LanguageKey] },
            { PassportDataField.TransformatonCoeficentAmperage, (string)AppTranslator.AllTranslatedContent["Коэффициент трансформации по току"][AppTranslator.LanguageKey]},
            { PassportDataField.TransformatonCoeficentVoltage, (string)AppTranslator.AllTranslatedContent["Коэффициент трансформации по напряжению"][AppTranslator.LanguageKey]},
            { PassportDataField.FirmwareName, (string)AppTranslator.AllTranslatedContent["Наименование ПО"][AppTranslator.LanguageKey] },
            { PassportDataField.SpodesVersion, (string)AppTranslator.AllTranslatedContent["Версия спецификации СПОДЭС"][AppTranslator.LanguageKey] },
            {PassportDataField.SpodesExtendedVersion, (string)AppTranslator.AllTranslatedContent["Расширенная спецификация СПОДЭС"][AppTranslator.LanguageKey] },
            {PassportDataField.SwitchingScheme, (string)AppTranslator.AllTranslatedContent["Схема включения"][AppTranslator.LanguageKey] }
        };

        private Dictionary<PassportDataField, string> _values { get; set; }

        public PassportDataModel() : base(true)
        {
            // Seeds one "-" entry per titled field, so every field appears in GetDictionary even
            // if it was never read.
            _values = _fieldTitles.ToDictionary(pair => pair.Key, pair => _defaultValue);
        }

        internal void AddObject<T>(PassportDataField key, Response<T> response)
        {
            // The value is stored before the error merge, which may throw, so the "-" for a failed
            // read is already in place when ResponseError propagates.
            _values[key] = response.IsOk ? response.Value.ToString() : "-";
            AddErrorOfComponent(response);
        }

        public Dictionary<string, string> GetDictionary()
        {
            // Re-keys each entry by its translated title. This relies on all titles being
            // distinct, since ToDictionary rejects duplicate keys.
            return _values.ToDictionary(p => _fieldTitles[p.Key], p => p.Value);
        }

        public string GetSerial()
        {
            // The constructor always seeds this key, so the fallback only repeats the default "-".
            return _values.ContainsKey(PassportDataField.Serial) ? _values[PassportDataField.Serial] : "-";
        }
        public string GetMeterType()
        {
            return _values.ContainsKey(PassportDataField.MeterType) ? _values[PassportDataField.MeterType] : "-";
        }

    }
}
