using System.Windows.Controls;

namespace Meter_Config.View
{
    public partial class ActivePowerPeriodView : Page
    {
        public ActivePowerPeriodView()
        {
            InitializeComponent();
        }
    }
}
