/*
 * Prepares and launches the update on startup. The first command-line argument becomes the zip
 * link, and the target process name is fixed to "Meter_Config". Every running process with that
 * name is killed, and after a pause a main window receives the parameters through StartUpdate and
 * is shown. If any step throws, a fresh window is shown in its failed state instead.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;

namespace UpdateInstaller
{
    public class StartParameters
    {
        public string AppName { get; set; }
        public string ZipLink { get; set; }
    }

    public partial class App : Application
    {
        private Timer timer;
        private StartParameters savedParameters { get; set; }

        private void AppStarted(object sender, StartupEventArgs e)
        {
            savedParameters = null;
            // With no arguments, ZipLink is the empty string rather than null.
            savedParameters = new StartParameters() { AppName = "Meter_Config", ZipLink = e.Args.Length > 0 ? e.Args[0] : string.Empty };

            try
            {
                foreach (Process process in Process.GetProcessesByName(savedParameters.AppName))
                {
                    process.Kill();
                }

                // Kill returns without waiting for the process to exit, so a fixed two-second
                // pause comes before the update window starts.
                Thread.Sleep(2000);

                Dispatcher.Invoke(new Action(() =>
                {
                    MainWindow window = new MainWindow();
                    window.StartUpdate(savedParameters);
                    window.Show();
                }));
            }
            catch (Exception ex)
            {
                // Exceptions from killing processes or building the first window all end here.
                FailUpdate();
            }
        }

        private void FailUpdate()
        {
            MainWindow window = new MainWindow();
            window.UpdateFailed(null);
            window.Show();
        }
    }
}
