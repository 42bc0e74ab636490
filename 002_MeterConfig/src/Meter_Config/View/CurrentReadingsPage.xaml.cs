/*
 * Code-behind for the current readings page; the constructor only loads the markup-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    /// <summary>
    /// Interaction logic for CurrentReadingsPage.xaml
    /// </summary>
    public partial class CurrentReadingsPage : Page
    {
        public CurrentReadingsPage()
        {
            InitializeComponent();
        }
    }
}
