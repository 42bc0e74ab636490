namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Режим работы GSM-модема
    /// </summary>
    public enum ModemMode
    {
        Csd = 0,
        TcpIp = 1,
        Client = TcpIp,
        Server = 2,
        GSM7E1 = 3,
        GSM7E1Server = 4
    }
}
