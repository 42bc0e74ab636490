/*
 * Exposes two debug commands: one shows the log, and the other asks the user for a file and passes
 * its path to DebugUtils.LoadState.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Meter_Config.Utils;
using Microsoft.Win32;
using System;

namespace Meter_Config.ViewModel
{
    public class DebugViewModel : BaseVM
    {
        public RelayCommand LoadState { get; set; }
        public RelayCommand ShowLog { get; set; }

        public DebugViewModel()
        {
            ShowLog = new RelayCommand(DebugUtils.ShowLog);

            LoadState = new RelayCommand(() =>
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                // Loading happens only when the dialog returns true, so a cancelled dialog does
                // nothing. Any exception from loading is written to the console instead of
                // reaching the caller.
                if (openFileDialog.ShowDialog() == true)
                {
                    try
                    {
                        DebugUtils.LoadState(openFileDialog.FileName);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                    }
                }
            });
        }
    }
}
