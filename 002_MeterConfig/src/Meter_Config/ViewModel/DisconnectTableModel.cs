/*
 * Builds one row of a disconnect-control table from a list of flags. DisconnectTableModel splits
 * the flags into a disconnect half and a reconnect half. DisconnectModes turns each group of four
 * flags into the marks shown under RemoteA, RemoteB, Manual and Opto.
 */
using System;
using System.Collections.Generic;
using Gurux.DLMS.Objects.Enums;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Meter_Config.ViewModel
{
    public class DisconnectModes
    {
        public DisconnectModes(List<bool> flags)
        {
            RemoteA = Convert(flags[0]);
            RemoteB = Convert(flags[1]);
            Manual = Convert(flags[2]);
            Opto = Convert(flags[3]);
        }
        public string RemoteA { get; set; }
        public string RemoteB { get; set; }
        public string Manual { get; set; }
        public string Opto { get; set; }
        string Convert(bool value)
        {
            // A set flag shows as a dot, and a cleared flag shows as an empty cell.
            return value ? "●" : "";
        }
    }

    public class DisconnectTableModel : ObservableObject
    {
        public DisconnectTableModel(List<bool> flags)
        {
            // The list needs at least eight flags: indexes 0–3 fill Disconnect and indexes 4–7
            // fill Reconnect.
            Disconnect = new DisconnectModes(flags.GetRange(0, 4));
            Reconnect = new DisconnectModes(flags.GetRange(4, 4));
        }
        bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                Set(nameof(IsSelected), ref _isSelected, value);
                // Every assignment runs SelectedChanged, even when the value does not change, so
                // the command must be set before IsSelected is.
                SelectedChanged.Execute(null);
            }
        }
        public DisconnectModes Disconnect { get; set; }
        public DisconnectModes Reconnect { get; set; }
        public RelayCommand SelectedChanged { get; set; }
        public string Title { get; set; }
        public ControlMode Mode { get; set; }
        public int ModeNum { get; set; }
    }
}
