using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json.Linq;

namespace MainWindowLib
{
    public static class StatusPanelHelper
    {
        internal static StatusBarModel Model { get; } = new StatusBarModel();

        public static void UpdateStatus(string status)
        {
            Model.Status = status;
        }

        public static void UpdateStatus(JToken status)
        {
            UpdateStatus((string)status);
        }

        public static void UpdateLeftItem(string value)
        {
            Model.LeftItemValue = value;
        }

        public static void UpdateLeftItem(string value, string title)
        {
            Model.LeftItemValue = value;
            Model.LeftItemTitle = title;
        }
    }

    public class StatusBarModel : ObservableObject
    {
        private string _leftItemTitle;
        private string _leftItemValue;
        private string _status;
        private string _rightButtonTitle;
        private bool _rightButtonIsEnabled;
        private bool _rightButtonIsVisible;
        private int _messagesCount;
        private RelayCommand _stopCommand;
        private RelayCommand _resetCommand;
        private RelayCommand _notificationCommand;

        public string LeftItemTitle
        {
            get => _leftItemTitle;
            set => Set(ref _leftItemTitle, value);
        }

        public string LeftItemValue
        {
            get => _leftItemValue;
            set => Set(ref _leftItemValue, value);
        }

        public string Status
        {
            get => _status;
            set => Set(ref _status, value);
        }

        public string RightButtonTitle
        {
            get => _rightButtonTitle;
            set => Set(ref _rightButtonTitle, value);
        }

        public bool RightButtonIsEnabled
        {
            get => _rightButtonIsEnabled;
            set => Set(ref _rightButtonIsEnabled, value);
        }

        public bool RightButtonIsVisible
        {
            get => _rightButtonIsVisible;
            set => Set(ref _rightButtonIsVisible, value);
        }

        public int MessagesCount
        {
            get => _messagesCount;
            set => Set(ref _messagesCount, value);
        }

        public RelayCommand RightButtonCommand { get; } = new RelayCommand(() => Messenger.Default.Send(new StatusBarButtonClickedMessage()));

        public RelayCommand StopCommand
        {
            get => _stopCommand;
            set => Set(ref _stopCommand, value);
        }

        public RelayCommand ResetCommand
        {
            get => _resetCommand;
            set => Set(ref _resetCommand, value);
        }

        public RelayCommand NotificationCommand
        {
            get => _notificationCommand;
            set => Set(ref _notificationCommand, value);
        }
    }
}
