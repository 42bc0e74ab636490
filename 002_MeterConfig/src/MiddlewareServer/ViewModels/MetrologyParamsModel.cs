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
        public List<ViewModel.CellStringModel> TableModel => new List<ViewModel.CellStringModel>
        { 
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.AllTranslatedContent["Счетчик срабатываний датчика магнитного поля:"][AppTranslator.LanguageKey] as string,
                Value = this.MagneticField.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.AllTranslatedContent["Счетчик вскрытий корпуса:"][AppTranslator.LanguageKey] as string,
                Value = this.MeterOpenings.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.AllTranslatedContent["Счетчик вскрытий крышки клеммников:"][AppTranslator.LanguageKey] as string,
                Value = this.CoverOpenings.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.AllTranslatedContent["Счетчик коррекций (конфигурирований):"][AppTranslator.LanguageKey] as string,
                Value = this.Configuration.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.AllTranslatedContent["Счетчик срабатываний реле на размыкание:"][AppTranslator.LanguageKey] as string,
                Value = this.VoltageControl.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.AllTranslatedContent["Счетчик количества выходов напряжения за допустимые пределы свыше 10%:"][AppTranslator.LanguageKey] as string,
                Value =  VoltageOut.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title =  AppTranslator.AllTranslatedContent["Счетчик количества ПОН при отклонении на 20% и более:"][AppTranslator.LanguageKey] as string,
                Value = VoltageOut20Percent.ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title =  AppTranslator.AllTranslatedContent["Счётчик обнуления учтённой энергии:"][AppTranslator.LanguageKey] as string,
                Value = EnergyReset.ToString(),
            },
        };

        public uint VoltageControl { get; set; }
        public uint VoltageOut { get; set; }
        public uint VoltageOut20Percent { get; set; }
        public uint CpuReset { get; set; }
        public uint EnergyReset { get; set; }
    }

}
