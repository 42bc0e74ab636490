/*
 * Code-behind for a configuration page whose layout and behavior come from its markup, loaded by
 * the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    /// <summary>
    /// Interaction logic for JouranlConfiguration.xaml
    /// </summary>
    public partial class JouranlConfiguration : Page
    {
        public JouranlConfiguration()
        {
            InitializeComponent();
        }
    }
}
