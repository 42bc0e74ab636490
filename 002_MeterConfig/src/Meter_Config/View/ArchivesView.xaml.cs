using System.Windows.Controls;
using Meter_Config.Models.AchieveModels;

namespace Meter_Config.View
{
    public partial class ArchivesView : Page
    {
        public ArchivesView()
        {
            InitializeComponent();
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            ((ArchiveDataViewModel)((DataGrid)sender).DataContext).LoadingRowCommand.Execute(e);
        }
    }
}
