using System;
using System.Diagnostics;
using System.IO;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace UpdateLibrary
{
    public class BaseUpdatePage : ViewModelBase
    {
        private UpdateStatus _status = UpdateStatus.NoUpdate;
        private UpdateInfo _info;

        public BaseUpdatePage()
        {
            CheckCommand = new RelayCommand(UpdateManager.Instance.StartCheckUpdates);
            InstallCommand = new RelayCommand(() =>
            {
                if (Status != UpdateStatus.AvailableUpdate) return;
                Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateInstaller.exe"), Info.ZipLink);
            });
            UpdateManager.Instance.UpdateCheckCompleted += (status, info) =>
            {
                Status = status;
                Info = info;
            };
            UpdateManager.Instance.StartCheckUpdates();
        }

        public string CurrentVersion => UpdateManager.Instance.CurrentVersion.ToString();

        public UpdateStatus Status
        {
            get => _status;
            set => Set(ref _status, value);
        }

        public UpdateInfo Info
        {
            get => _info;
            set => Set(ref _info, value);
        }

        public RelayCommand CheckCommand { get; }

        public RelayCommand InstallCommand { get; }
    }
}
