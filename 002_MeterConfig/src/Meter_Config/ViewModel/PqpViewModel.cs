/*
 * Reads PQP profile records through the shared DlmsManager and exports them to an .xls file.
 * ReadPqp starts the read, with or without a time range, and passes Update as the callback. Update
 * replaces Records on the UI dispatcher. Save fills a workbook built from an embedded template
 * with the current Records and offers it through a save dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using DLMSClient.Net.Quality;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using Meter_Config.Managers;
using Meter_Config.Properties;
using NPOI.HSSF.UserModel;
using StemReportLibrary;

namespace Meter_Config.ViewModel
{
    public class PqpViewModel : ObservableObject
    {
        public void TitleClicked()
        {
            // Switches between Collapsed and Visible only.
            PqpVisibility = _pqpVisibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
        }

        private Visibility _pqpVisibility = Visibility.Collapsed;

        public Visibility PqpVisibility
        {
            get { return _pqpVisibility; }
            set { Set(nameof(PqpVisibility), ref _pqpVisibility, value); }
        }

        private List<PqpProfileRecord> records = new List<PqpProfileRecord>();

        /// <summary>
        /// A List raises no change notifications, so new data must come in as a whole new list
        /// through this setter for bindings to refresh.
        /// </summary>
        public List<PqpProfileRecord> Records
        {
            get { return records; }
            set { Set(nameof(Records), ref records, value); }
        }
        public RelayCommand ReadPqpCommand { get; }
        public DateTime StartTime { get; set; } = DateTime.Now;
        public DateTime EndTime { get; set; } = DateTime.Now;
        public bool NeedReadAll { get; set; } = true;
        
        public RelayCommand SaveCommand { get; }

        public PqpViewModel()
        {
            ReadPqpCommand = new RelayCommand(ReadPqp);
            SaveCommand = new RelayCommand(Save);
        }

        private void ReadPqp()
        {
            if (NeedReadAll)
            {
                // With NeedReadAll set, both bounds are null and StartTime and EndTime are
                // ignored.
                DlmsManager.Instance.GetPqpProfiles(false, null, null, Update);
                return;
            }
            DlmsManager.Instance.GetPqpProfiles(false, StartTime, EndTime, Update);
        }

        private void Save()
        {
            MemoryStream ms = new MemoryStream();
            MemoryStream report = new MemoryStream(Resources.PqpReport);
            HSSFWorkbook hssfworkbook = new HSSFWorkbook(report);
            report.Dispose();
            XlsHelper.WritePqpTable(hssfworkbook, "Профиль", Records.ToArray(), 1);
            // The workbook is written to memory before the dialog opens, so the bytes are ready
            // once a path is chosen.
            hssfworkbook.Write(ms);
            ms.Position = 0;
            hssfworkbook.Close();
            // The dialog runs on the UI thread; cancelling it writes nothing.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var saveFileDialog = new System.Windows.Forms.SaveFileDialog
                {
                    FileName = "Профиль параметров сети " + (DlmsManager.Instance.CurrentSerial ?? "NoSerial"),
                    DefaultExt = ".xls",
                    Filter = "(.xls)|*.xls"
                };
                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string filename = saveFileDialog.FileName;
                    File.WriteAllBytes(filename, ms.ToArray());
                    // Opens the saved file with the application the shell associates with .xls.
                    System.Diagnostics.Process.Start(filename);
                }
            });
        }

        private void Update(PqpResponse response)
        {
            DispatcherHelper.RunAsync(() =>
            {
                // Runs on the dispatcher so the Records change is raised on the UI thread.
                Records = response.Value.ToList();
            });
        }
    }
}
