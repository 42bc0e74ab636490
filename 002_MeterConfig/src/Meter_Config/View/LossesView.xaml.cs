using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    /// <summary>
    /// Interaction logic for LossesView.xaml
    /// </summary>
    public partial class LossesView : Page
    {
        public LossesView()
        {
            InitializeComponent();
        }
    }
}
