using System.Windows;

namespace MainWindowLib
{
    public class RightButtonConfiguration
    {
        public string Title { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsVisible { get; set; }
    }

    public class StatusBarButtonClickedMessage
    {
    }

    public class LogClearEvent
    {
    }

    public class LoggAddedEvent
    {
        public LoggAddedEvent(string text)
        {
            Text = text;
        }
        public string Text { get; set; }
    }

    public class TransferVisibility
    {
        public Visibility RecieveVisibility { get; set; }
        public Visibility SendVisibility { get; set; }
    }

    public class UpdateMainViewOpacityEvent
    {
        public UpdateMainViewOpacityEvent(double opacity)
        {
            Opacity = opacity;
        }
        public double Opacity { get; set; }
    }
}
