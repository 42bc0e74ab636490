/*
 * Runs an update from a WPF window. StartUpdate shows early progress, removes a leftover archive
 * and starts downloading the archive from the given link in the background. When the download ends
 * without error or cancellation, an AppUpdater is built from the same parameters and its three
 * events are wired to this window. The AppUpdater then unpacks and installs the archive. Progress
 * and failure messages go to the progress bar and label. On completion the target application is
 * launched and this one shuts down, and closing the window detaches the handlers.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows;

using UpdateInstaller.Managers;
using System.ComponentModel;
using System.Net;

namespace UpdateInstaller
{
    public partial class MainWindow : Window
    {
        private AppUpdater updater;
        private StartParameters Parameters { get; set; }
        public StartParameters sp = new StartParameters();

        public MainWindow()
        {
            InitializeComponent();
            Closing += MainWindow_Closing;
        }

        /// <summary>
        /// Detaching from the updater keeps its later events from touching controls of a closed
        /// window.
        /// </summary>
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            if (updater != null)
            {
                updater.UpdateCompleted -= UpdateCompleted;
                updater.UpdateFailed -= UpdateFailed;
                updater.UpdateProgress -= UpdateProgress;
            }
        }

        private void DownloadConfigArchiveCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled || e.Error != null)
            {
                // A cancelled download has no Error, so a null message falls back to the generic
                // error text in UpdateFailed.
                UpdateFailed(e.Error != null ? e.Error.Message : null);
                return;
            }

            updater = new AppUpdater(Parameters);
            updater.UpdateCompleted += UpdateCompleted;
            updater.UpdateFailed += UpdateFailed;
            updater.UpdateProgress += UpdateProgress;
            updater.StartUpdate();
        }

        public void StartUpdate(StartParameters updateParams)
        {
            UpdateProgress("Загрузка обновления", 5);

            // Stored before the download starts because the completion handler builds the
            // AppUpdater from these parameters.
            Parameters = updateParams;

            string debugZipPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MConfig_Debug.zip");

            if (File.Exists(debugZipPath))
            {
                File.Delete(debugZipPath);
            }

            WebClient webClient = new WebClient();

            webClient.DownloadFileCompleted += DownloadConfigArchiveCompleted;
            webClient.DownloadFileAsync( new Uri(Parameters.ZipLink), "MConfig_Debug.zip");
        }

        public void UpdateFailed(string error = null)
        {
            // Dispatcher.Invoke lets progress and failure reports arrive from any thread, since
            // the controls may only be changed on the window's dispatcher thread.
            Dispatcher.Invoke(new Action(() =>
            {
                updateProgressBar.Value = 100;
                progressDescLabel.Content = (error == null) ? "Ошибка" : error;
            }));
        }

        private void UpdateProgress(string description, int progress)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                updateProgressBar.Value = progress;
                progressDescLabel.Content = description;
            }));
        }

        public void UpdateCompleted()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                ProcessStartInfo start = new ProcessStartInfo
                {
                    FileName = Parameters.AppName,
                    UseShellExecute = false
                };

                Process p = new Process()
                { 
                    StartInfo = start,
                };

                try
                {
                    p.Start();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Ошибка запуска приложения: " + ex.Message);
                }

                // The installer shuts down whether or not the launch succeeded.
                Application.Current.Shutdown();
            }));
        }
    }
}
