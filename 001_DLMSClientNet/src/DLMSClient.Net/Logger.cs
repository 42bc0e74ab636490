using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DLMSClient.Net
{
    public class Logger : ILogger
    {
        private static readonly List<Logger> Loggers = new List<Logger>();

        public static string LogPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Meter_Config", "log.txt");

        public Logger()
        {
            lock (Loggers)
                Loggers.Add(this);
        }

        public Action<string> WriteToLogEvent { get; set; }
        public Action<string> ClearLogEvent { get; set; }

        public void WriteToLog(string s)
        {
            var line = DateTime.Now.ToString("HH:mm:ss.fff") + " " + s;
            lock (Loggers)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(LogPath));
                File.AppendAllText(LogPath, line + Environment.NewLine);
            }
            WriteToLogEvent?.Invoke(line);
        }

        public void LogSend(byte[] data)
        {
            WriteToLog("-> " + Encoding.UTF8.GetString(data).TrimEnd());
        }

        public void LogRecieve(byte[] parametersReply)
        {
            WriteToLog("<- " + Encoding.UTF8.GetString(parametersReply ?? new byte[0]).TrimEnd());
        }

        public static void ResetLog()
        {
            lock (Loggers)
            {
                File.Delete(LogPath);
                foreach (var logger in Loggers)
                    logger.ClearLogEvent?.Invoke(LogPath);
            }
        }
    }
}
