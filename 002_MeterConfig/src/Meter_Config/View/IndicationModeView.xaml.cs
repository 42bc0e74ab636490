/*
 * Loads the indication mode page. A grid's selection changes are turned into a command call, so
 * the view model gets the selected rows without the page knowing its type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Meter_Config.View
{
    /// <summary>
    /// Interaction logic for IndicationModeView.xaml
    /// </summary>
    public partial class IndicationModeView : Page
    {
        public IndicationModeView()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The grid's Tag must hold an ICommand, or the cast throws. Each selection change
            // passes the grid's whole SelectedItems collection, not just the rows just added or
            // removed.
            var grid = (DataGrid)sender;
            ((ICommand)grid.Tag).Execute(grid.SelectedItems);
        }
    }
}
