/*
 * Holds four losses section models in an observable object a view can bind: by default one
 * Transformer, one Pu and two No sections.
 */
using System.Collections.Generic;
using DLMSClient.Net.BaseTypes;
using GalaSoft.MvvmLight;
using Meter_Config.Models.Losses;
using Newtonsoft.Json;

namespace Meter_Config.ViewModel
{
    public class LossesModeModel : ObservableObject
    {
        /// <summary>
        /// Assigning a new list raises no change notification.
        /// </summary>
        public List<LossesSectionModel> Models { get; set; } = new List<LossesSectionModel>()
        {
            new LossesSectionModel(LossesMode.Transformer),
            new LossesSectionModel(LossesMode.Pu),
            new LossesSectionModel(LossesMode.No),
            new LossesSectionModel(LossesMode.No)
        };
    }
}
