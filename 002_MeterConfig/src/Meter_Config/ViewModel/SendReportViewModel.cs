using DLMSClient.Net.BaseTypes;
using GalaSoft.MvvmLight.Command;
using MainWindowLib;
using Meter_Config.Properties;
using Microsoft.Win32;
using RestSharp;
using System;
using System.Threading.Tasks;
using TrelloLibrary;

namespace Meter_Config.ViewModel
{
    /// <summary>
    /// Отправка отзыва / сообщения об ошибке карточкой Trello
    /// </summary>
    public class SendReportViewModel : BaseVM
    {
        private string _message;
        private string _description;
        private string _filePath;

        public SendReportViewModel()
        {
            SelectFileCommand = new RelayCommand(() =>
            {
                var dialog = new OpenFileDialog();
                if (dialog.ShowDialog() == true)
                    FilePath = dialog.FileName;
            });
            SendCommand = new RelayCommand(() => new Task(Send).Start());
        }

        public string Message
        {
            get => _message;
            set => Set(ref _message, value);
        }

        public string Description
        {
            get => _description;
            set => Set(ref _description, value);
        }

        public string FilePath
        {
            get => _filePath;
            set => Set(ref _filePath, value);
        }

        public RelayCommand SelectFileCommand { get; }

        public RelayCommand SendCommand { get; }

        public string MessageTitle => AppTranslator.GetTranslatedString("Тема");

        public string DescriptionTitle => AppTranslator.GetTranslatedString("Описание");

        public string FileTitle => AppTranslator.GetTranslatedString("Прикрепить файл");

        public string SendTitle => AppTranslator.GetTranslatedString("Отправить");

        private void Send()
        {
            StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Отправка отчета ..."));
            try
            {
                var trello = new MinimalTrello(Settings.Default.TrelloApiKey, Settings.Default.TrelloToken) { BaseUrl = Settings.Default.TrelloBaseUrl };
                var card = trello.AddCard(Message, Settings.Default.TrelloListId, Description);
                bool result = card.IsSuccessful && card.Data != null;
                if (result && !string.IsNullOrEmpty(FilePath))
                    result = trello.AddAttachmet(card.Data, FilePath) == ResponseStatus.Completed;
                StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString(result ? "Отчет отправлен" : "Ошибка при отправке отчета"));
            }
            catch (Exception)
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Ошибка при отправке отчета"));
            }
        }
    }
}
