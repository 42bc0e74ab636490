using GalaSoft.MvvmLight.Command;
using Gurux.DLMS.Objects;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Meter_Config.Models.Tariff.TariffModels
{
    /// <summary>
    /// Суточные профили (шаблоны дней) тарифного расписания
    /// </summary>
    public class AddDayModel
    {
        public AddDayModel()
        {
            AddDayCommand = new RelayCommand(() =>
                DaysModels.Add(new DayUIModel(new DayModel(DaysModels.Count == 0 ? 1 : DaysModels.Max(day => day.DayModel.Index) + 1))));
            RemoveDayCommand = new RelayCommand<DayUIModel>(day => DaysModels.Remove(day));
        }

        public ObservableCollection<DayUIModel> DaysModels { get; } = new ObservableCollection<DayUIModel>();

        public RelayCommand AddDayCommand { get; }

        public RelayCommand<DayUIModel> RemoveDayCommand { get; }

        public List<string> GetAllIndex() => DaysModels.Select(day => day.DayModel.Index.ToString()).ToList();

        public void Init(List<GXDLMSDayProfile> profiles)
        {
            DaysModels.Clear();
            foreach (var profile in profiles ?? new List<GXDLMSDayProfile>())
                DaysModels.Add(new DayUIModel(profile));
        }

        public bool IsValid()
        {
            return DaysModels.Count > 0 && DaysModels.All(day => day.DayModel.SwitchMarks.Count > 0
                && day.DayModel.SwitchMarks.Select(mark => mark.Time.TimeOfDay).Distinct().Count() == day.DayModel.SwitchMarks.Count);
        }
    }
}
