/*
 * Collects the timestamps of the most recent meter events and settings changes and renders them as
 * a translated two-column table. Every property is a GXDateTime reference filled in by the caller,
 * and any of them may be left unset. TableModel reads all fifteen on each evaluation, so the table
 * shows whatever has been assigned at that moment.
 */
using DLMSClient.Net.BaseTypes;
using Gurux.DLMS;
using System.Collections.Generic;

namespace Meter_Config.Managers
{

    public class LastDatesModel
    {
        /// <summary>
        /// None of the properties has an initial value, so until assigned each is null and becomes
        /// a row with a null Value in TableModel.
        /// </summary>
        public GXDateTime Configuration { get; set; }
        public GXDateTime Calibration { get; set; }
        public GXDateTime Calendar { get; set; }
        public GXDateTime Time { get; set; }
        public GXDateTime Body { get; set; }
        public GXDateTime Magnectic { get; set; }
        public GXDateTime Software { get; set; }
        public GXDateTime Cover { get; set; }

        /// <summary>
        /// Builds a new list on each read, with rows in the fixed order below regardless of
        /// property declaration order: the eight earlier properties come first, then the relay,
        /// voltage, CPU, power and energy dates. Each value is the GXDateTime's own ToString text,
        /// and a null property produces a row with a null Value instead of throwing, so a partially
        /// filled model still displays.
        /// </summary>
        public List<ViewModel.CellStringModel> TableModel => new List<ViewModel.CellStringModel>
        {
            new ViewModel.CellStringModel
            {
                // The literal is passed to AppTranslator.GetTranslatedString and its result
                // becomes the row title, so the text here is exactly what the translator receives.
                Title = AppTranslator.GetTranslatedString("Дата последнего конфигурирования:"),
                Value = this.Configuration?.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Дата последней калибровки:"),
                Value = this.Calibration?.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Дата последнего активирования календаря:"),
                Value = this.Calendar?.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Дата последней коррекции/установки времени:"),
                Value = this.Time?.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Дата последнего вскрытия корпуса:"),
                Value = this.Body?.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Дата последнего магнитного воздействия:"),
                Value = this.Magnectic?.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Дата последнего изменения встроенного ПО:"),
                Value = this.Software?.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Дата последнего вскрытия крышки клеммников:"),
                Value = this.Cover?.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Дата последнего срабатывания реле на размыкание:"),
                Value = this.LastVoltageControl?.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Дата последнего выхода напряжения за допустимые пределы свыше 10%:"),
                Value = this.LastVoltageOut?.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Дата последнего ПОН на 20% и более:"),
                Value = this.LastVoltageOut20Percent?.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Дата последнего сброса центрального микроконтроллера:"),
                Value = this.LastCpuReset?.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Дата последнего выключения счетчика:"),
                Value = this.LastPowerOff?.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Дата последнего включения счетчика:"),
                Value = this.LastPowerOn?.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Дата последнего обнуления учтённой энергии:"),
                Value = this.LastEnergyReset?.ToString(),
            },
        };

        /// <summary>
        /// Read by TableModel in rows nine to fifteen; LastVoltageControl is declared second here
        /// but shown before LastVoltageOut.
        /// </summary>
        public GXDateTime LastVoltageOut { get; set; }
        public GXDateTime LastVoltageControl { get; set; }
        public GXDateTime LastVoltageOut20Percent { get; set; }
        public GXDateTime LastCpuReset { get; set; }
        public GXDateTime LastPowerOff { get; set; }
        public GXDateTime LastPowerOn { get; set; }
        public GXDateTime LastEnergyReset { get; set; }
    }

}
