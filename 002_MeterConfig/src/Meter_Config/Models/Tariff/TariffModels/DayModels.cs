using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Gurux.DLMS.Objects;
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace Meter_Config.Models.Tariff.TariffModels
{
    public class SwitchMarkModel
    {
        public DateTime Time { get; set; } = new DateTime(2000, 1, 1);

        public int Tariff { get; set; } = 1;

        /// <summary>
        /// Метка начала суток (00:00), её тариф действует весь день в режиме "весь день"
        /// </summary>
        public bool IsFullDay { get; set; }
    }

    public class DayModel : ObservableObject
    {
        private static readonly string[] Colors = { "#FFB3BA", "#BAFFC9", "#BAE1FF", "#FFFFBA", "#FFDFBA", "#E0BBE4", "#C7CEEA", "#B5EAD7" };
        private bool _isFullDayActive;

        public DayModel(int index)
        {
            Index = index;
            DayColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Colors[Math.Abs(index) % Colors.Length]));
            SwitchMarks.Add(new SwitchMarkModel { IsFullDay = true });
        }

        public int Index { get; }

        public bool IsFullDayActive
        {
            get => _isFullDayActive;
            set => Set(ref _isFullDayActive, value);
        }

        public ObservableCollection<SwitchMarkModel> SwitchMarks { get; } = new ObservableCollection<SwitchMarkModel>();

        public Brush DayColor { get; }
    }

    public class DayUIModel
    {
        public DayUIModel(DayModel dayModel)
        {
            DayModel = dayModel;
            AddMarkCommand = new RelayCommand(() => DayModel.SwitchMarks.Add(new SwitchMarkModel()));
            RemoveMarkCommand = new RelayCommand<SwitchMarkModel>(mark =>
            {
                if (!mark.IsFullDay) DayModel.SwitchMarks.Remove(mark);
            });
        }

        public DayUIModel(GXDLMSDayProfile profile) : this(new DayModel(profile.DayId))
        {
            var actions = profile.DaySchedules ?? new GXDLMSDayProfileAction[0];
            DayModel.SwitchMarks.Clear();
            foreach (var action in actions)
                DayModel.SwitchMarks.Add(new SwitchMarkModel
                {
                    Time = new DateTime(2000, 1, 1).Add(action.StartTime.Value.TimeOfDay),
                    Tariff = action.ScriptSelector,
                    IsFullDay = DayModel.SwitchMarks.Count == 0
                });
            DayModel.IsFullDayActive = actions.Length == 1;
        }

        public DayModel DayModel { get; }

        public RelayCommand AddMarkCommand { get; }

        public RelayCommand<SwitchMarkModel> RemoveMarkCommand { get; }
    }
}
