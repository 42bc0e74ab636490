using System.Windows;

namespace Meter_Config.ViewModel
{
    public class AutomaticSwitchOnModel
    {
        public Visibility Visibility { get; set; }

        public int Count { get; set; }
    }
}
