/*
 * Declares connection contracts on top of IBaseModel. One model supplies a DLMS client link
 * interface, and another returns a server model number. A serializable enum chooses whether the
 * server address comes from the serial or from the address.
 */
using System;
using Meter_Config.Properties;
using System.Windows;
using DLMSClient.Net.MeterVariants;
using Meter_Config.Managers;
using Meter_Config.Models;
using Meter_Config.Models.Journals;
using Meter_Config.ViewModel.Configuration;

namespace Meter_Config.ViewModel
{
    public interface IConnectionModel : IBaseModel
    {
        DLMSClient.Net.ILinkInterface GetLinkInterface();
    }

    public interface IServerModel : IBaseModel
    {
        int GetServerModel();
    }

    [Serializable]
    public enum ServerAddress
    {
        ServerAddressFromSerial,
        ServerAddressFromAddress
    }
}
