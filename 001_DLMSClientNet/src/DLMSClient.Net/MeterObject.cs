using Gurux.DLMS.Enums;
using Gurux.DLMS.Objects;

namespace DLMSClient.Net
{
    /// <summary>
    /// Объект счётчика и номер его атрибута для чтения
    /// </summary>
    public class MeterObject
    {
        public MeterObject(GXDLMSObject dlmsObject, int attributeIndex)
        {
            DlmsObject = dlmsObject;
            Obis = dlmsObject?.LogicalName;
            AttributeIndex = attributeIndex;
        }

        public MeterObject(string obis, ObjectType objectType, int attributeIndex = 2)
        {
            Obis = obis;
            ObjectType = objectType;
            AttributeIndex = attributeIndex;
        }

        public GXDLMSObject DlmsObject { get; }

        public string Obis { get; }

        public ObjectType ObjectType { get; }

        public int AttributeIndex { get; }
    }
}
