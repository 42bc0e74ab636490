using GalaSoft.MvvmLight.Command;
using Meter_Config.Managers;

namespace Meter_Config.ViewModel
{
    public class ActivePowerPeriodViewModel : BaseVM
    {
        private ulong _period;

        public ActivePowerPeriodViewModel()
        {
            UpdateCommand = new RelayCommand(() =>
            {
                DlmsManager.Instance.ReadActivePowerForPeriod(response =>
                {
                    if (response.IsOk)
                        Period = response.Value;
                });
            });
            WriteCommand = new RelayCommand(() => DlmsManager.Instance.SetActivePowerForPeriod(() => { }, Period));
        }

        public ulong Period
        {
            get => _period;
            set => Set(ref _period, value);
        }

        public RelayCommand UpdateCommand { get; }

        public RelayCommand WriteCommand { get; }
    }
}
