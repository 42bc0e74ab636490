/*
 * Partial class whose constructor only calls InitializeComponent to build its markup.
 */
using Meter_Config.View;
using static Meter_Config.Managers.DlmsManager;

namespace Meter_Config.ViewModel
{
    public partial class NetworkSettings
    {
        public NetworkSettings()
        {
            InitializeComponent();
        }
    }
}
