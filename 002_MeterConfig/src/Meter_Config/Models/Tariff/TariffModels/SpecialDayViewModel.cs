using GalaSoft.MvvmLight.Command;
using Gurux.DLMS.Objects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Meter_Config.Models.Tariff.TariffModels
{
    public class SpecialDay
    {
        private readonly Func<List<string>> _getDays;

        public SpecialDay(DatePickerModel datePicker, string selectedDayIndex, Func<List<string>> getDays)
        {
            DatePicker = datePicker;
            SelectedDayIndex = selectedDayIndex;
            _getDays = getDays;
        }

        public DatePickerModel DatePicker { get; }

        public string SelectedDayIndex { get; set; }

        public List<string> Indexes => _getDays();

        public int GetIntIndex() => int.Parse(SelectedDayIndex);
    }

    /// <summary>
    /// Особые дни тарифного расписания
    /// </summary>
    public class SpecialDayViewModel
    {
        private readonly Func<List<string>> _getDays;

        public SpecialDayViewModel(Func<List<string>> getDays)
        {
            _getDays = getDays;
            AddCommand = new RelayCommand(() => Days.Add(new SpecialDay(new DatePickerModel(), _getDays().FirstOrDefault(), _getDays)));
            RemoveCommand = new RelayCommand<SpecialDay>(day => Days.Remove(day));
        }

        public ObservableCollection<SpecialDay> Days { get; } = new ObservableCollection<SpecialDay>();

        public RelayCommand AddCommand { get; }

        public RelayCommand<SpecialDay> RemoveCommand { get; }

        public void Init(List<GXDLMSSpecialDay> specialDays)
        {
            Days.Clear();
            foreach (var day in specialDays ?? new List<GXDLMSSpecialDay>())
                Days.Add(new SpecialDay(new DatePickerModel(day.Date), day.DayId.ToString(), _getDays));
        }

        public bool IsValid()
        {
            var days = _getDays();
            return Days.All(day => days.Contains(day.SelectedDayIndex));
        }
    }
}
