using System.Windows.Controls;

namespace Meter_Config.View
{
    public partial class DayZonesView : Page
    {
        public DayZonesView()
        {
            InitializeComponent();
        }
    }
}
