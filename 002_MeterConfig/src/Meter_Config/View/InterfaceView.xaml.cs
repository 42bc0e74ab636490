using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    /// <summary>
    /// Interaction logic for InterfaceView.xaml
    /// </summary>
    public partial class InterfaceView : Page
    {
        public InterfaceView()
        {
            InitializeComponent();
        }
    }
}
