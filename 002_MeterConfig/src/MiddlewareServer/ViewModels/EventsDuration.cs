/*
 * Holds meter event durations as counts of seconds and turns them into a translated two-column
 * table for display. The counts arrive either one by one through the setters or, for six of them,
 * copied from a DurationResponse by the second constructor. TableModel reads all thirteen
 * properties each time it is evaluated and formats each through TimeSpan, so the table always
 * reflects the current property values.
 */
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using Gurux.DLMS;
using System;
using System.Collections.Generic;

namespace Meter_Config.Managers
{
    public class EventsDuration
    {
        /// <summary>
        /// Leaves every duration at zero; callers fill the properties afterwards.
        /// </summary>
        public EventsDuration() { }
        /// <summary>
        /// Copies only the six durations the response carries here; FullCoverOpenings and the
        /// voltage and relay durations stay at zero until assigned separately.
        /// </summary>
        public EventsDuration(DurationResponse durationResponse)
        {
            this.MeterOpenDuration = durationResponse.MeterOpenDuration;
            this.CoverOpenings = durationResponse.CoverOpenings;
            this.MeterFullOpenDuration = durationResponse.MeterFullOpenDuration;
            this.LastMagnetic = durationResponse.LastMagnetic;
            this.FullMagnetic = durationResponse.FullMagnetic;
            this.WorkTime = durationResponse.WorkTime;
        }
        /// <summary>
        /// Each duration is a whole number of seconds, as TableModel passes it to
        /// TimeSpan.FromSeconds.
        /// </summary>
        public uint MeterOpenDuration { get; set; }
        public uint CoverOpenings { get; set; }
        public uint MeterFullOpenDuration { get; set; }
        public uint FullCoverOpenings { get; set; }
        public uint LastMagnetic { get; set; }
        public uint FullMagnetic { get; set; }
        public uint WorkTime { get; set; }

        /// <summary>
        /// Builds a new list on every read, so values changed through the setters appear the next
        /// time the table is read. Rows come in the fixed order written below, each value rendered
        /// with TimeSpan's default format: 3725 seconds becomes "01:02:05" and 90000 seconds
        /// becomes "1.01:00:00", the day count appearing only once a value reaches 86400. Zero
        /// renders as "00:00:00".
        /// </summary>
        public List<ViewModel.CellStringModel> TableModel => new List<ViewModel.CellStringModel>
        { 
            new ViewModel.CellStringModel
            {
                // The Russian literal is the argument given to AppTranslator.GetTranslatedString,
                // and its result becomes the row title.
                Title = AppTranslator.GetTranslatedString("Продолжительность последнего вскрытия корпуса:"),
                Value = TimeSpan.FromSeconds(this.MeterOpenDuration).ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Продолжительность последнего вскрытия крышки клеммников:"),
                Value = TimeSpan.FromSeconds(this.CoverOpenings).ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Общая продолжительность вскрытия корпуса:"),
                Value = TimeSpan.FromSeconds(this.MeterFullOpenDuration).ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Общая продолжительность вскрытия крышки клеммников:"),
                Value = TimeSpan.FromSeconds(this.FullCoverOpenings).ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Продолжительность последнего воздействия МП:"),
                Value = TimeSpan.FromSeconds(this.LastMagnetic).ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Общая продолжительность воздействия МП:"),
                Value = TimeSpan.FromSeconds(this.FullMagnetic).ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Продолжительность последнего выхода напряжения за допустимые пределы свыше 10%:"),
                Value = TimeSpan.FromSeconds(this.LastVoltageOut).ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Общая продолжительность выхода напряжения за допустимые пределы свыше 10%:"),
                Value = TimeSpan.FromSeconds(this.VoltageOutTotal).ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title =  AppTranslator.GetTranslatedString("Продолжительность последнего нахождения реле в замкнутом состоянии:"),
                Value = TimeSpan.FromSeconds(this.LastVoltageControl).ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Общая продолжительность нахождения реле в замкнутом состоянии:"),
                Value = TimeSpan.FromSeconds(this.VoltageControlTotal).ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title = AppTranslator.GetTranslatedString("Продолжительность последнего ПОН свыше 20%:"),
                Value =  TimeSpan.FromSeconds(this.VoltageOut20LastDuration).ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title =  AppTranslator.GetTranslatedString("Общая продолжительность ПОН свыше 20%:"),
                Value =  TimeSpan.FromSeconds(this.VoltageOut20TotalDuration).ToString(),
            },
            new ViewModel.CellStringModel
            {
                Title =  AppTranslator.GetTranslatedString("Общее время наработки:"),
                Value = TimeSpan.FromSeconds(this.WorkTime).ToString(),
            },
        };
        /// <summary>
        /// Also seconds; these last-versus-total pairs feed rows seven through twelve of
        /// TableModel.
        /// </summary>
        public uint VoltageOutTotal { get; set; }
        public uint LastVoltageOut { get; set; }
        public uint VoltageControlTotal { get; set; }
        public uint LastVoltageControl { get; set; }
        public uint VoltageOut20TotalDuration { get; set; }
        public uint VoltageOut20LastDuration { get; set; }
    }

}
