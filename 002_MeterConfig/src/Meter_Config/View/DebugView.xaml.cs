using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    /// <summary>
    /// Interaction logic for DebugView.xaml
    /// </summary>
    public partial class DebugView : Page
    {
        public DebugView()
        {
            InitializeComponent();
        }
    }
}
