/*
 * Keeps a bindable copy of a modem status reading. Every property stores its value through
 * ObservableObject.Set, which raises PropertyChanged only when the new value differs. Update
 * copies all nine fields from an NbiotStatus in one pass, so one call refreshes every bound field.
 */
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight;

namespace Meter_Config.Managers
{
    public class NbiotModel : ObservableObject
    {
        private NbIotState state;
        private byte modemState;
        private byte lac;
        private string physicalCellId;
        private string baseStationId;
        /// <summary>
        /// The signal figures are kept as strings exactly as the status supplies them; nothing here
        /// parses or formats them.
        /// </summary>
        private string rssi;
        private string rsrp;
        private string rsrq;
        private string snr;

        public NbIotState State
        {
            get => state;
            set => Set(ref state, value);
        }

        public byte ModemState
        {
            get => modemState;
            set => Set(ref modemState, value);
        }

        public byte Lac
        {
            get => lac;
            set => Set(ref lac, value);
        }

        public string PhysicalCellId
        {
            get => physicalCellId;
            set => Set(ref physicalCellId, value);
        }

        public string BaseStationId
        {
            get => baseStationId;
            set => Set(ref baseStationId, value);
        }

        public string Rssi
        {
            get => rssi;
            set => Set(ref rssi, value);
        }

        public string Rsrp
        {
            get => rsrp;
            set => Set(ref rsrp, value);
        }

        public string Rsrq
        {
            get => rsrq;
            set => Set(ref rsrq, value);
        }

        public string Snr
        {
            get => snr;
            set => Set(ref snr, value);
        }

        public NbiotModel() { }

        /// <summary>
        /// A null status returns early and keeps the previous values instead of clearing them.
        /// Otherwise fields are assigned in declaration order, each raising its own notification,
        /// so a handler fired mid-update can see new and old values mixed.
        /// </summary>
        public void Update(NbiotStatus status)
        {
            if (status == null)
                return;
            State = status.State;
            ModemState = status.ModemState;
            Lac = status.Lac;
            PhysicalCellId = status.PhysicalCellId;
            BaseStationId = status.BaseStationId;
            Rssi = status.Rssi;
            Rsrp = status.Rsrp;
            Rsrq = status.Rsrq;
            Snr = status.Snr;
        }
    }
}
