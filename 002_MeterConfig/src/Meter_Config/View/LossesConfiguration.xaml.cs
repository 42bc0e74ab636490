/*
 * Code-behind for the losses configuration page; the constructor only loads the markup-defined
 * layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    /// <summary>
    /// Interaction logic for LossesConfiguration.xaml
    /// </summary>
    public partial class LossesConfiguration : Page
    {
        public LossesConfiguration()
        {
            InitializeComponent();
        }
    }
}
