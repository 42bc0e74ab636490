/*
 * Two plain data holders: line and transformer resistances, and line and transformer losses,
 * either of which may be absent (null).
 */
using DLMSClient.Net;
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Meter_Config.Managers
{
    [JsonObject]
    public class LossesConfigurationModel:ObservableObject
    {
        public double ResistanceLine { get; set; }
        public double ResistanceTransform { get; set; }
    }

    public class LossesModel: ObservableObject
    {
        public double? LossesLine { get; set; }
        public double? LossesTransform { get; set; }
    }
}
