/*
 * Code-behind for a WPF page; it only builds the page from its XAML in the constructor and keeps
 * no state or handlers of its own.
 */
using Meter_Config.ViewModel.Configuration;
using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View.Configuration
{
    /// <summary>
    /// Логика взаимодействия для GatewayConfigurationView.xaml
    /// </summary>
    public partial class GatewayConfigurationView : Page
    {
        public GatewayConfigurationView()
        {
            InitializeComponent();

            
        }
    }
}
