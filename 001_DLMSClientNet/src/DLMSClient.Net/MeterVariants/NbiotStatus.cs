/*
 * Holds one snapshot of an NB-IoT modem: its stage as an NbIotState, two raw byte fields, and
 * radio readings.
 */
namespace DLMSClient.Net.MeterVariants
{
    public class NbiotStatus
    {
        public NbIotState State { get; set; }
        
        public byte ModemState { get; set; }
        
        public byte Lac { get; set; }
        
        public string PhysicalCellId { get; set; }
        
        public string BaseStationId { get; set; }
        
        /// <summary>
        /// Signal readings are kept as text, exactly as supplied, and are not parsed into numbers
        /// here.
        /// </summary>
        public string Rssi { get; set; }
        
        public string Rsrp { get; set; }
        
        public string Rsrq { get; set; }
        
        public string Snr { get; set; }
    }
}
