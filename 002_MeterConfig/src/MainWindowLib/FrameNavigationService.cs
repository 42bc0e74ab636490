using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MainWindowLib
{
    public interface IFrameNavigationService
    {
        string CurrentPageKey { get; }
        void SelectPage(string pageKey);
    }

    public class FrameNavigationService : IFrameNavigationService
    {
        private readonly Dictionary<string, Uri> _pagesByKey = new Dictionary<string, Uri>();

        public string CurrentPageKey { get; private set; }

        public void Configure(string key, Uri pageUri)
        {
            _pagesByKey[key] = pageUri;
        }

        public void SelectPage(string pageKey)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var frame = (Frame)Application.Current.MainWindow.FindName("MainFrame");
                frame.Source = _pagesByKey[pageKey];
                CurrentPageKey = pageKey;
            });
        }
    }
}
