/*
 * Builds the connection page from its markup. Its selection-change and page-load handlers have
 * empty bodies, so those events run no code-behind.
 */
using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    /// <summary>
    /// Interaction logic for ConnectionPage.xaml
    /// </summary>
    public partial class ConnectionPage : Page
    {
        public ConnectionPage()
        {
            InitializeComponent();
        }

        private void authCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
