using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    /// <summary>
    /// Interaction logic for LoadControlView.xaml
    /// </summary>
    public partial class LoadControlView : Page
    {
        public LoadControlView()
        {
            InitializeComponent();
        }
    }
}
