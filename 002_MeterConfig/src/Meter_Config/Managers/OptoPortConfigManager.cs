/*
 * Holds the optical port's inter-character and inter-frame timeouts as a bindable model. Each
 * setter goes through MvvmLight's Set, which stores the value and raises PropertyChanged only when
 * it differs. The OptOut attribute has Newtonsoft serialize every public property unless one is
 * marked ignored.
 */
using System.IO.Ports;
using Newtonsoft.Json;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Xml.Schema;
using DLMSClient.Net.BaseTypes;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using DLMSClient.Net;
using Meter_Config.Managers;
using Gurux.DLMS.Enums;

namespace Meter_Config.Managers
{
    #region Optoport configs (OOP)

    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptOut)]
    public class OptoPortModel : ObservableObject
    {
        private int _interCharachterTimeout;
        private int _interFrameTimeout;

        public int InterCharachterTimeout
        {
            get => _interCharachterTimeout;
            set => Set(() => InterCharachterTimeout, ref _interCharachterTimeout, value);
        }

        public int InterFrameTimeout
        {
            get => _interFrameTimeout;
            set => Set(() => InterFrameTimeout, ref _interFrameTimeout, value);
        }
    }
    #endregion
}
