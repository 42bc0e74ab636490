using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Meter_Config.Properties;

namespace UpdateLibrary
{
    public enum UpdateStatus
    {
        AvailableUpdate,
        NoUpdate,
        Error
    }

    public class UpdateManager
    {
        public delegate void UpdateCheckCompletedHandler(UpdateStatus status, UpdateInfo info);

        public event UpdateCheckCompletedHandler UpdateCheckCompleted;

        public static UpdateManager Instance { get; } = new UpdateManager();

        public Version CurrentVersion { get; private set; }

        private Uri _updateInfoUri;

        public void InitManager(Version currentVersion, string updateInfoPath)
        {
            CurrentVersion = currentVersion;
            _updateInfoUri = new Uri(new Uri(Settings.Default.UpdateServer), updateInfoPath);
        }

        public void StartCheckUpdates()
        {
            Task.Run(async () =>
            {
                var status = UpdateStatus.Error;
                UpdateInfo info = null;
                try
                {
                    using (var client = new HttpClient())
                    using (var stream = await client.GetStreamAsync(_updateInfoUri))
                    {
                        info = (UpdateInfo)new XmlSerializer(typeof(UpdateInfo)).Deserialize(stream);
                    }
                    status = Version.Parse(info.LastVersion) > CurrentVersion ? UpdateStatus.AvailableUpdate : UpdateStatus.NoUpdate;
                }
                catch (Exception)
                {
                }
                UpdateCheckCompleted?.Invoke(status, info);
            });
        }
    }
}
