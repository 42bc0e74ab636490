/*
 * Turns one meter notification into display strings: its time, its serial number and a
 * newline-separated list of event descriptions. The description table depends on the
 * notification's mode: push descriptions when Spodes3Mode is set, tamper descriptions otherwise.
 * An entry is kept when its key flag is set in the matching bitmask. The title properties return
 * translated labels for the view.
 */
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight;
using Meter_Config.Managers;

namespace Meter_Config.ViewModel
{
    public class NotificationItemViewModel : ObservableObject
    {
        private string _notificationTime;

        private string _serial;

        private string _allEvents;

        public string NotificationTime
        {
            get => _notificationTime;
            set => Set(() => NotificationTime, ref _notificationTime, value);
        }

        public string Serial
        {
            get => _serial;
            set => Set(() => Serial, ref _serial, value);
        }

        public string AllEvents
        {
            get => _allEvents;
            set => Set(() => AllEvents, ref _allEvents, value);
        }


        public string DateTitle
        {
            get => AppTranslator.GetTranslatedString("Дата:");
        }

        public string SerialNumberTitle
        {
            get => AppTranslator.GetTranslatedString("Серийный номер:");
        }

        public string EventsTitle
        {
            get => AppTranslator.GetTranslatedString("События:");
        }

        public NotificationItemViewModel(MeterNotification notification)
        {
            // A null notification gives "-" for the time and a null serial.
            NotificationTime = notification?.Time.ToString() ?? "-";
            Serial = notification?.Serial;
            string value = "";
            if (notification != null)
            {
                if (notification.Spodes3Mode)
                {
                    foreach (var bitmapDescription in PushEventHelper.PushDescription)
                    {
                        // Each matching entry appends its description and a newline in the table's
                        // enumeration order, e.g. two matches give "First\nSecond\n" with a
                        // trailing newline.
                        if (notification.Spodes3Notifications.HasFlag(bitmapDescription.Key)) value += bitmapDescription.Value + '\n';
                    }
                }
                else
                {
                    foreach (var tamperDescription in TamperHelper.TamperDescription)
                    {
                        if (notification.Notifications.HasFlag(tamperDescription.Key)) value += tamperDescription.Value + '\n';
                    }
                }
            }
            else
            {
                AllEvents = "-";
            }
            // value stays empty when no flag matches.
            AllEvents = value;
        }
    }
}
