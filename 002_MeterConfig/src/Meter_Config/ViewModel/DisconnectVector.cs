/*
 * Pairs a VectorModel with a visibility for the view. Only the visibility raises change
 * notification when it is set.
 */
using GalaSoft.MvvmLight;
using Meter_Config.Models;

namespace Meter_Config.ViewModel
{
    public class DisconnectVector : ObservableObject
    {
        public VectorModel Vector { get; set; }
        System.Windows.Visibility vectorVisibility;

        public System.Windows.Visibility VectorVisibility
        {
            get { return vectorVisibility; }
            set { Set(nameof(VectorVisibility), ref vectorVisibility, value); }
        }
    }
}
