/*
 * Holds two unsigned values, Amperage and Voltage, for binding. Each setter goes through
 * ObservableObject.Set, which raises PropertyChanged only when the new value differs from the
 * stored one.
 */
using GalaSoft.MvvmLight;

namespace Meter_Config.ViewModel
{
    public class TransformCoefficentModel:ObservableObject
    {
        private uint _amperage;

        public uint Amperage
        {
            get
            {
                return _amperage;
            }
            set
            {
                Set("Amperage", ref _amperage, value);
            }
        }

        private uint _voltage;
        public uint Voltage
        {
            get
            {
                return _voltage;
            }
            set
            {
                Set("Voltage", ref _voltage, value);
            }
        }        
    }
}
