using System.Windows;
using GalaSoft.MvvmLight.Threading;

namespace Meter_Config
{
    public partial class App : Application
    {
        static App()
        {
            DispatcherHelper.Initialize();
        }
    }
}
