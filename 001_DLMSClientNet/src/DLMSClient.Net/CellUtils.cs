using Gurux.DLMS.Objects;

namespace DLMSClient.Net
{
    public static class CellUtils
    {
        /// <summary>
        /// Уровень сигнала по CSQ (0..31, 99 - неизвестно) в dBm
        /// </summary>
        public static string SignalDescription(GXDLMSGSMCellInfo cellInfo)
        {
            if (cellInfo == null || cellInfo.SignalQuality == 99)
                return "-";
            return (-113 + 2 * cellInfo.SignalQuality) + " dBm";
        }
    }
}
