using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    /// <summary>
    /// Interaction logic for ImpulseView.xaml
    /// </summary>
    public partial class ImpulseView : Page
    {
        public ImpulseView()
        {
            InitializeComponent();
        }
    }
}
