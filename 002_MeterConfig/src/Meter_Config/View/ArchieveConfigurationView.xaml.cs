using System.Windows.Controls;

namespace Meter_Config.View
{
    public partial class ArchieveConfigurationView : Page
    {
        public ArchieveConfigurationView()
        {
            InitializeComponent();
        }
    }
}
