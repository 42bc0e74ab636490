namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Режим шлюза (значение объекта 0.0.166.0.2.255)
    /// </summary>
    public enum GatewayType : byte
    {
        NotActive,
        EthernetOverRs485Port1,
        EthernetOverRs485Port2,
        GsmOverRs485Port1,
        GsmOverRs485Port2
    }
}
