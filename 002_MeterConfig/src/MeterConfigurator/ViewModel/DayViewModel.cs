/*
 * Represents one calendar day cell. Its title is the day of the month, Saturdays and Sundays are
 * marked as holidays, and it recolours itself from whichever day template is assigned.
 */
using System;
using System.Windows.Media;
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Meter_Config.Models.Tariff.TariffModels;

namespace Meter_Config.ViewModel
{
    public class Day : ObservableObject
    {
        public DateTime Date;

        public Day(DateTime date)
        {
            Date = date;
            Title = date.Day.ToString();
            if (date.DayOfWeek == DayOfWeek.Sunday || date.DayOfWeek == DayOfWeek.Saturday)
                IsHoliday = true;
        }

        DayUIModel currentTemplate;

        public DayUIModel CurrentTemplate
        {
            get { return currentTemplate; }
            set
            {
                Set(nameof(CurrentTemplate), ref currentTemplate, value);
                // Falls back to a fixed #FFFFFF brush when the template, its DayModel or that
                // model's colour is null, so DayColor is not null after any assignment.
                DayColor = currentTemplate?.DayModel?.DayColor ?? new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFF"));
            }
        }

        Brush dayColor;

        public Brush DayColor
        {
            get { return dayColor; }
            set
            {
                Set(nameof(DayColor), ref dayColor, value);
            }
        }
        public bool IsHoliday { get; set; }
        public string Title { get; set; }
    }
}
