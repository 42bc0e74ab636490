using CommonDlmsModels;
using DLMSClient.Net.BaseTypes;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Meter_Config.Managers;
using Meter_Config.View;
using System;
using System.IO;

namespace Meter_Config.ViewModel
{
    /// <summary>
    /// Обновление ПО прибора: метрологической (MI) и основной (PU) части
    /// </summary>
    public class UpdateDeviceViewModel : BaseVM
    {
        /// <summary>
        /// Файл прошивки, выбранный в окне SelectFirmwareFileLocal
        /// </summary>
        public static string fullPath;

        private string _firmwareStatus;

        public UpdateDeviceViewModel()
        {
            WriteMiCommand = new RelayCommand(() => WriteFirmware(bytes => DlmsManager.Instance.WriteMiFirmWare(WriteFinished, bytes)));
            WritePuCommand = new RelayCommand(() => WriteFirmware(bytes => DlmsManager.Instance.WritePuFirmWare(WriteFinished, bytes)));
            ResumePuCommand = new RelayCommand(() => WriteFirmware(bytes => DlmsManager.Instance.ResumeWritePuFirmWare(WriteFinished, bytes)));
            CheckMiCommand = new RelayCommand(() => DlmsManager.Instance.CheckMiUpdateStatus(status => FirmwareStatus = status.ToString()));
            CheckPuCommand = new RelayCommand(() => DlmsManager.Instance.CheckPuUpdateStatus(status => FirmwareStatus = status.ToString()));
        }

        public string FirmwareStatus
        {
            get => _firmwareStatus;
            set => Set(ref _firmwareStatus, value);
        }

        public RelayCommand WriteMiCommand { get; }

        public RelayCommand WritePuCommand { get; }

        public RelayCommand ResumePuCommand { get; }

        public RelayCommand CheckMiCommand { get; }

        public RelayCommand CheckPuCommand { get; }

        public string WriteMiTitle => AppTranslator.GetTranslatedString("Записать метрологическое ПО");

        public string WritePuTitle => AppTranslator.GetTranslatedString("Записать основное ПО");

        public string ResumePuTitle => AppTranslator.GetTranslatedString("Продолжить запись основного ПО");

        public string CheckMiStatusTitle => AppTranslator.GetTranslatedString("Проверить статус обновления МИ");

        public string CheckPuStatusTitle => AppTranslator.GetTranslatedString("Проверить статус обновления ПУ");

        private void WriteFirmware(Func<byte[], bool> write)
        {
            fullPath = null;
            var dialog = new SelectFirmwareFileLocal(DlmsManager.Instance.client);
            if (dialog.ShowDialog() != true || string.IsNullOrEmpty(fullPath))
                return;
            DlmsManager.Instance.CurrentMeter.ImageTransferProgressChanged += SendProgress;
            if (!write(File.ReadAllBytes(fullPath)))
                DlmsManager.Instance.CurrentMeter.ImageTransferProgressChanged -= SendProgress;
        }

        private void WriteFinished(bool result)
        {
            DlmsManager.Instance.CurrentMeter.ImageTransferProgressChanged -= SendProgress;
        }

        private void SendProgress(double percent)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() => Messenger.Default.Send(new UpdateProgressChangeEvent { RecievedProgress = percent }));
        }
    }
}
