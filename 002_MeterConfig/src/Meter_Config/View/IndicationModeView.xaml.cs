using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    /// <summary>
    /// Interaction logic for IndicationModeView.xaml
    /// </summary>
    public partial class IndicationModeView : Page
    {
        public IndicationModeView()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
