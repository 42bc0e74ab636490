using System.Windows.Controls;

namespace Meter_Config.View
{
    public partial class NetworkVectorGraph : UserControl
    {
        public NetworkVectorGraph()
        {
            InitializeComponent();
        }
    }
}
