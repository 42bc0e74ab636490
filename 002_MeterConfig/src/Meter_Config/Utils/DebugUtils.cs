using System;
using System.Diagnostics;
using System.IO;
using CommonServiceLocator;
using DLMSClient.Net;
using Meter_Config.ViewModel;
using Newtonsoft.Json.Linq;

namespace Meter_Config.Utils
{
    public static class DebugUtils
    {
        public static void ShowLog()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Logger.LogPath));
            File.AppendAllText(Logger.LogPath, string.Empty);
            Process.Start(new ProcessStartInfo(Logger.LogPath) { UseShellExecute = true });
        }

        public static void ShowHelp()
        {
            Process.Start(new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help.txt")) { UseShellExecute = true });
        }

        public static void LoadState(string file)
        {
            var saved = JObject.Parse(File.ReadAllText(file));
            var pageType = typeof(IRestorablePage).Assembly.GetType((string)saved["Page"]);
            var page = (IRestorablePage)ServiceLocator.Current.GetInstance(pageType);
            page.RestoreState(saved["State"].ToObject(pageType));
        }
    }
}
