/*
 * Maps an XML rendering of an xDLMS data-notification APDU onto classes through XmlSerializer. The
 * chain ApduXml, Notification, NotificationBody, DataValue mirrors the nested XML elements, and
 * the payload is an array of double-long-unsigned numbers. DlmsNotification then takes either that
 * parse or a Gurux reply and keeps a time, a serial and a value.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace DLMSClient.Net.Notification
{
    [XmlType("xDLMS-APDU")]
    public class ApduXml
    {
        [XmlElement("data-notification")]
        public Notification Notification { get; set; }

        /// <summary>
        /// Any failure to deserialize is swallowed, including a null input, so the method returns
        /// null then. Callers must check for null before building a DlmsNotification from the
        /// result.
        /// </summary>
        public static ApduXml ParseApduXml(string value)
        {
            var serializer = new XmlSerializer(typeof(ApduXml));

            ApduXml apdu = null;
            try
            {
                using (var streamReader = new MemoryStream(Encoding.UTF8.GetBytes(value)))
                {
                    apdu = (ApduXml)serializer.Deserialize(streamReader);
                }
            }
            catch
            {
            }

            return apdu;
        }
    }

    [XmlType("data-notification")]
    public class Notification
    {
        [XmlElement("long-invoke-id-and-priority")]
        public uint IdAndPriority { get; set; }

        [XmlElement("date-time")]
        public DateTime Date { get; set; }

        [XmlElement("notification-body")]
        public NotificationBody Body { get; set; }
    }

    [XmlType("notification-body")]
    public class NotificationBody
    {
        [XmlElement("data-value")]
        public DataValue Value { get; set; }
    }

    [XmlType("data-value")]
    public class DataValue
    {

        [XmlArray("array")]
        [XmlArrayItem("double-long-unsigned")]
        public uint[] Array { get; set; }
    }
    public class DlmsNotification
    {
        public bool Spodes3Mode { get; set; } = false;

        /// <summary>
        /// Element 0 of the array becomes the serial as decimal text and element 1 becomes the
        /// value. Any missing level, or an array shorter than two, throws. Spodes3Mode stays false
        /// here.
        /// </summary>
        public DlmsNotification(ApduXml apdu)
        {
            this.Time = apdu.Notification.Date;
            this.Serial = apdu.Notification.Body.Value.Array[0].ToString();
            this.Value = apdu.Notification.Body.Value.Array[1];
        }

        /// <summary>
        /// In Spodes3 mode, element 0 is a byte array that is decoded as ASCII into the serial.
        /// Otherwise element 0 is a uint written out as decimal text. In both modes element 1 is
        /// cast to uint, so any other boxed type throws InvalidCastException.
        /// </summary>
        public DlmsNotification(Gurux.DLMS.GXReplyData data, bool spodes3Mode)
        {
            this.Spodes3Mode = spodes3Mode;

            if (spodes3Mode)
            {
                this.Time = data.Time;
                this.Serial = System.Text.Encoding.ASCII.GetString((byte[])((object[])data.Value)[0]);
                this.Value = (uint)((object[])data.Value)[1];
            }
            else
            {
                this.Time = data.Time;
                this.Serial = ((uint)((object[])data.Value)[0]).ToString();
                this.Value = (uint)((object[])data.Value)[1];
            }
        }

        public string Serial { get; set; }
        public DateTime Time { get; set; }
        public uint Value { get; set; }
    }
}
