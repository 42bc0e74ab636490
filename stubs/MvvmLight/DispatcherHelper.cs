// Stand-in for GalaSoft.MvvmLight.Threading.DispatcherHelper (MvvmLight, not served here): runs actions on the UI thread's dispatcher.
using System;
using System.Windows.Threading;

namespace GalaSoft.MvvmLight.Threading
{
    public static class DispatcherHelper
    {
        private static Dispatcher _uiDispatcher;

        public static void Initialize()
        {
            _uiDispatcher = Dispatcher.CurrentDispatcher;
        }

        public static void CheckBeginInvokeOnUI(Action action)
        {
            if (_uiDispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                _uiDispatcher.BeginInvoke(action);
            }
        }

        public static DispatcherOperation RunAsync(Action action)
        {
            return _uiDispatcher.BeginInvoke(action);
        }
    }
}
