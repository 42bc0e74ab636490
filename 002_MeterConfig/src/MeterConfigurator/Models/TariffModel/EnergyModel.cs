/*
 * Holds one meter energy report as bindable rows. FromEnergyResponse copies an EnergyReport
 * response into per-tariff TariffEnergyModel rows, a summary row, and the loss and timestamp
 * values. ViewModel then joins the tariff rows and the summary row into the list that is shown. Of
 * these properties, only TariffModels raises change notification when assigned.
 */
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using Gurux.DLMS;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Meter_Config.ViewModel
{
    [JsonObject(MemberSerialization.OptOut)]
    public class EnergyModel : ObservableObject
    {        
        List<TariffEnergyModel> models = new List<TariffEnergyModel>();
        /// <summary>
        /// The header is semicolon-separated with six columns: the tariff label, then five energy
        /// columns.
        /// </summary>
        public string CsvHeader { get; } = "Тариф" + ";" +
                                            "А+ (кВт⋅ч)" + ";" +
                                            "А- (кВт⋅ч)" + ";" +
                                            "|А| (кВт⋅ч)" + ";" +
                                            "R+ (кВар·ч)" + ";" +
                                            "R- (кВар·ч)";
        public GXDateTime TimeStamp { get; set; }
        public List<TariffEnergyModel> TariffModels
        {

            get { return models; }
            set { Set(nameof(TariffModels), ref models, value); }
        }
        public TariffEnergyModel SummModel { get; set; } = new TariffEnergyModel("ΣT");
        public double? TransformLosses { get; set; }
        public double? LineLosses { get; set; }
        /// <summary>
        /// Builds a fresh list on every read, with all tariff rows in order and the summary row
        /// last, so a report with three tariffs gives four rows.
        /// </summary>
        public List<TariffEnergyModel> ViewModel
        {
            get
            {
                List<TariffEnergyModel> models = new List<TariffEnergyModel>();
                models.AddRange(TariffModels);
                models.Add(SummModel);
                return models;
            }
        }
        internal void FromEnergyResponse(
            Response<EnergyReport> energyResponse, bool needApplyTransformation)
        {
            var energyModel = energyResponse.Value;
            // The transformation runs before any of the report's values are read, so the copied
            // losses and energies reflect it.
            if (needApplyTransformation)
                energyModel.ApplyTransformation();

            TransformLosses = energyModel.TransformLosses;
            LineLosses = energyModel.LineLosses;

            TimeStamp = energyModel.TimeStamp;
            // The label is set to ΣT after construction, which replaces any label the constructor
            // takes from the summary entry.
            SummModel = new TariffEnergyModel(energyModel.SummaryEnergy) { Tariff = "ΣT" };
            TariffModels = energyModel.EnergyByTariffs
                .Select(energy => new TariffEnergyModel(energy))
                .ToList();
        }
    }
}
