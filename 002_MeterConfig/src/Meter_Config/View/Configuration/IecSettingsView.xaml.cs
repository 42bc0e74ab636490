using System.Windows.Controls;

namespace Meter_Config.View.Configuration
{
    /// <summary>
    /// Interaction logic for IecSettingsView.xaml
    /// </summary>
    public partial class IecSettingsView : Page
    {
        public IecSettingsView()
        {
            InitializeComponent();
        }
    }
}
