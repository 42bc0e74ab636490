/*
 * A bindable zone mark that pairs a start time with a high- or low-consumption zone, chosen by its
 * translated label. A static dictionary maps those labels to ZoneType, supplies the option list
 * and the default choice, and converts in both directions. The constructor maps zone 1 to high and
 * any other number to low. GetTariff maps high back to 1 and low to 2.
 */
using DLMSClient.Net;
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meter_Config.ViewModel
{
    public class ZoneMarkModel : ObservableObject
    {
        private DateTime _time = new DateTime(2000, 1, 1);
        private string _selectedValue = ZoneTypeDescription.Keys.First();

        public DateTime Time
        {
            get => _time;
            set => Set(nameof(Time), ref _time, value);
        }

        public string SelectedValue
        {
            get => _selectedValue;
            set => Set(nameof(SelectedValue), ref _selectedValue, value);
        }

        public string[] AllOptions { get; } = ZoneTypeDescription.Keys.ToArray();

        public ZoneMarkModel(DateTime time, int zone)
        {
            Time = time;
            SelectedValue = zone == 1 ? ZoneTypeDescription.First(val => val.Value == ZoneType.High).Key : ZoneTypeDescription.First(val => val.Value == ZoneType.Low).Key;
        }
        public ZoneMarkModel() { }

        /// <summary>
        /// A null or unrecognized label falls back to 1, the same result as the high zone.
        /// </summary>
        public ushort GetTariff() => SelectedValue == null || !ZoneTypeDescription.ContainsKey(SelectedValue) ? (ushort)1 : ZoneTypeDescription[SelectedValue] == ZoneType.High ? (ushort)1 : (ushort)2;

        /// <summary>
        /// The labels are translated once, when the type is first initialized, so they follow the
        /// language active at that moment. They must differ from each other, because a duplicate
        /// key makes the initializer throw.
        /// </summary>
        private static readonly Dictionary<string, ZoneType> ZoneTypeDescription = new Dictionary<string, ZoneType>
        {
            { AppTranslator.GetTranslatedString("Зона высокого потребления"), ZoneType.High },
            { AppTranslator.GetTranslatedString("Зона низкого потребления"), ZoneType.Low }
        };

        public string StartTimeTitle => AppTranslator.GetTranslatedString("Время начала:");
        public string ZoneTypeTitle => AppTranslator.GetTranslatedString("Тип зоны:");
    }
}
