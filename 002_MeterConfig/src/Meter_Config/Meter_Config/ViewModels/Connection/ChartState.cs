/*
 * Bindable chart point with a position, a title and a control state. Only IsHighlight raises
 * change notifications, so later changes to the other properties do not reach the UI.
 */
using GalaSoft.MvvmLight;
using Gurux.DLMS.Objects.Enums;

namespace Meter_Config.ViewModel
{
    public class ChartState : ObservableObject
    {
        private bool _isHighlight;

        public ControlState State { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public string Title { get; set; }

        public bool IsHighlight
        {
            get => _isHighlight;
            set => Set(ref _isHighlight, value);
        }
    }
}
