using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using DLMSClient.Net.BaseTypes;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace UpdateLibrary
{
    public class BaseUpdatePage : ViewModelBase
    {
        private UpdateStatus _status = UpdateStatus.NoUpdate;
        private UpdateInfo _info;

        private static readonly Dictionary<UpdateStatus, string> StatusTitles = new Dictionary<UpdateStatus, string>
        {
            { UpdateStatus.AvailableUpdate, "Доступна новая версия" },
            { UpdateStatus.NoUpdate, "Установлена последняя версия" },
            { UpdateStatus.Error, "Ошибка проверки обновлений" }
        };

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
            set
            {
                Set(ref _status, value);
                RaisePropertyChanged(nameof(StatusTitle));
            }
        }

        public string StatusTitle => AppTranslator.GetTranslatedString(StatusTitles[Status]);

        public UpdateInfo Info
        {
            get => _info;
            set => Set(ref _info, value);
        }

        public RelayCommand CheckCommand { get; }

        public RelayCommand InstallCommand { get; }

        public string CurrentVersionTitle => AppTranslator.GetTranslatedString("Текущая версия");

        public string LastVersionTitle => AppTranslator.GetTranslatedString("Последняя версия");

        public string DescriptionTitle => AppTranslator.GetTranslatedString("Описание");

        public string CheckTitle => AppTranslator.GetTranslatedString("Проверить обновления");

        public string InstallTitle => AppTranslator.GetTranslatedString("Установить");
    }
}
