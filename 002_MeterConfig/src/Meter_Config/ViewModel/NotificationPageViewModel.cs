/*
 * Holds the notification rows shown on the notifications page. On construction it first replays
 * the notifications DlmsManager already holds, then registers with the default Messenger for each
 * new MeterNotification. Both paths go through HandleNewNotification. The clear command empties
 * the local list and the manager's stored notifications.
 */
using System;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DLMSClient.Net.BaseTypes;
using GalaSoft.MvvmLight.Threading;
using GalaSoft.MvvmLight.Messaging;
using Meter_Config.Managers;
using Newtonsoft.Json;

namespace Meter_Config.ViewModel
{
    public class NotificationPageViewModel : BaseVM
    {
        public RelayCommand ClearObjectsCommand { get; set; }

        public string InitiativeOutputMessagesTitle
        {
            get => AppTranslator.GetTranslatedString("Сообщения инициативного выхода:");
        }

        public string ClearEventListTitle
        {
            get => AppTranslator.GetTranslatedString("Очистить список событий");
        }

        public ObservableCollection<NotificationItemViewModel> Items { get; set; } =
            new ObservableCollection<NotificationItemViewModel>();

        public NotificationPageViewModel()
        {
            // Clearing the manager too stops a page built later from replaying the cleared
            // notifications.
            ClearObjectsCommand = new RelayCommand(() => {
                Items.Clear();
                DlmsManager.Instance.ClearNotifications();
            });

            if (DlmsManager.Instance.Notifications.Count > 0)
            {
                foreach (var n in DlmsManager.Instance.Notifications)
                {
                    HandleNewNotification(n);
                }
            }
            Messenger.Default.Register<MeterNotification>(this,
                new Action<MeterNotification>(HandleNewNotification));
        }


        public void HandleNewNotification(MeterNotification notification)
        {
            // CheckBeginInvokeOnUI runs the action at once on the UI thread and queues it
            // otherwise, so Items is only changed on the UI thread. DispatcherHelper must have
            // been initialized for this to work.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var viewModel = new NotificationItemViewModel(notification);
                Items.Add(viewModel);
            });
        }
    }
}
