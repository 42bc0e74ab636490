using System.Windows.Controls;

namespace Meter_Config.View.Configuration
{
    public partial class CurrentReadingsConfigurationView : Page
    {
        public CurrentReadingsConfigurationView()
        {
            InitializeComponent();
        }
    }
}
