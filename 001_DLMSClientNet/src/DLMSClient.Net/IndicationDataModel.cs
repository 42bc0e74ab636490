using System.Collections.Generic;

namespace DLMSClient.Net
{
    /// <summary>
    /// Таблица индикации (СПОДЭС 2): время переключения и режимы по циклам
    /// </summary>
    public class IndicationDataModel
    {
        public uint SwitchTime { get; set; }
        public List<IndicationModeDataModel> Models { get; set; } = new List<IndicationModeDataModel>();
    }

    public class IndicationModeDataModel
    {
        public int Cycle { get; set; }
        public byte Mode { get; set; }
    }

    /// <summary>
    /// Списки индикации СПОДЭС 3: OBIS списка и OBIS отображаемого объекта
    /// </summary>
    public class Spodes3IndicationDataModel
    {
        public List<Spodes3IndicationModeDataModel> Models { get; set; } = new List<Spodes3IndicationModeDataModel>();
    }

    public class Spodes3IndicationModeDataModel
    {
        public string CycleObis { get; set; }
        public string Mode { get; set; }
    }

    /// <summary>
    /// Режим подсветки ЖКИ
    /// </summary>
    public enum LcdSettings : byte
    {
        AutomaticOffSfterN = 0,
        AlwaysOn = 1,
        NmOnVmOffTariffOff = AutomaticOffSfterN
    }
}
