/*
 * Holds counts of meter events such as magnetic-field triggers, case and cover openings and
 * configuration changes, and lays them out as a translated two-column table for display. The
 * counters are plain unsigned integers set by the caller, and TableModel reads them afresh on each
 * evaluation.
 */
using DLMSClient.Net.BaseTypes;
using System.Collections.Generic;

namespace Meter_Config.Managers
{

    public class CountersModel
    {
        public uint MagneticField { get; set; }
        public uint MeterOpenings { get; set; }
        public uint CoverOpenings { get; set; }
        public uint Configuration { get; set; }
        /// <summary>
        /// Returns a new list on every read with eight rows in the fixed order below; each count is
        /// converted with uint.ToString, so 0 shows as "0" and 4294967295 as "4294967295", with no
        /// digit grouping.
        /// </summary>
        public List<ViewModel.CellStringModel> TableModel => new List<ViewModel.CellStringModel>
        { 
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Счетчик срабатываний датчика магнитного поля:"),
                Value = this.MagneticField.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Счетчик вскрытий корпуса:"),
                Value = this.MeterOpenings.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Счетчик вскрытий крышки клеммников:"),
                Value = this.CoverOpenings.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Счетчик коррекций (конфигурирований):"),
                Value = this.Configuration.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Счетчик срабатываний реле на размыкание:"),
                Value = this.VoltageControl.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Счетчик количества выходов напряжения за допустимые пределы свыше 10%:"),
                Value =  VoltageOut.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title =  AppTranslator.GetTranslatedString("Счетчик количества ПОН при отклонении на 20% и более:"),
                Value = VoltageOut20Percent.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title =  AppTranslator.GetTranslatedString("Счётчик обнуления учтённой энергии:"),
                Value = EnergyReset.ToString(),
            },
        };

        /// <summary>
        /// VoltageControl, VoltageOut, VoltageOut20Percent and EnergyReset fill rows five to eight
        /// of TableModel.
        /// </summary>
        public uint VoltageControl { get; set; }
        public uint VoltageOut { get; set; }
        public uint VoltageOut20Percent { get; set; }
        public uint CpuReset { get; set; }
        public uint EnergyReset { get; set; }
    }

}
