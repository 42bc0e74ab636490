/*
 * Holds a connection flag, description and status as private auto-properties on an observable
 * object; nothing here raises change notifications.
 */
using DLMSClient.Net.BaseTypes;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Meter_Config.Managers;

namespace Meter_Config.ViewModel
{
    public class ConnectionModel : ObservableObject
    {
        bool IsConnected { get; set; }

        string ConnectionDescription { get; set; }

        string ConnectionStatus { get; set; }
    }
}
