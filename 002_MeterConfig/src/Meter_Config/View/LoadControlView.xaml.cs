/*
 * Reports the chart's rendered size to the page's view model each time the chart is resized, so
 * the view model can work with its current pixel dimensions.
 */
using System.Windows;
using System.Windows.Controls;
using Meter_Config.ViewModel;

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

        private void Chart_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The DataContext must be a LoadControlViewModel; anything else throws here.
            var vm = (LoadControlViewModel)DataContext;
            // For a chart resized to 640 by 480, ChartWidth becomes 640 and ChartHeight becomes
            // 480.
            vm.ChartWidth = e.NewSize.Width;
            vm.ChartHeight = e.NewSize.Height;
        }
    }
}
