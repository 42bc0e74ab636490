/*
 * Turns a DlmsNotification from a meter into a record for display, and declares two message
 * classes, one carrying a count and one with no data. The constructor copies the time and serial,
 * then casts the raw value through int into one of two meter enums, chosen by the notification's
 * Spodes3 flag.
 */
using System;
using DLMSClient.Net;
using Gurux.DLMS;
using Gurux.DLMS.Enums;
using DLMSClient.Net.Notification;
using GalaSoft.MvvmLight.Messaging;

namespace Meter_Config.Managers
{
    public class MeterNotification
    {
        public DateTime Time { get; set; }

        public string Serial { get; set; }

        public DLMSClient.Net.MeterVariants.TamperMode Notifications { get; set; }
        public DLMSClient.Net.MeterVariants.PushEventBitMap Spodes3Notifications { get; set; }
        public bool Spodes3Mode { get; set; } = false;

        public MeterNotification(DlmsNotification notification)
        {
            Spodes3Mode = notification.Spodes3Mode;
            // Only one of the two enum properties is filled and the other keeps its default, so
            // readers must check Spodes3Mode before using either.
            if (notification.Spodes3Mode)
            {
                this.Time = notification.Time;
                this.Serial = notification.Serial;
                this.Spodes3Notifications = (DLMSClient.Net.MeterVariants.PushEventBitMap)(int)notification.Value;
            }
            else
            {
                this.Time = notification.Time;
                this.Serial = notification.Serial.ToString();
                this.Notifications = (DLMSClient.Net.MeterVariants.TamperMode)(int)notification.Value;
            }
        }
    }

    public class MeterNotificationCountChanged
    {
        public int Count { get; set; }
    }

    public class MeterTypeChangedEvent
    {
    }
}
