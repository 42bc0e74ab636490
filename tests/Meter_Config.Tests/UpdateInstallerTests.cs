using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Meter_Config.Properties;
using UpdateLibrary;
using UpdateInstaller;
using UpdateInstaller.Managers;
using Xunit;

namespace Meter_Config.Tests
{
    [CollectionDefinition("CurrentDirectory", DisableParallelization = true)]
    public class CurrentDirectoryCollection
    {
    }

    [Collection("CurrentDirectory")]
    public class UpdateInstallerTests
    {
        [Fact]
        public void StartUpdate_UnpacksArchiveOverFolderAndReportsCompleted()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            File.WriteAllText(Path.Combine(folder, "Meter_Config.dll"), "old");
            using (var zip = ZipFile.Open(Path.Combine(folder, "MConfig_Debug.zip"), ZipArchiveMode.Create))
            {
                using (var writer = new StreamWriter(zip.CreateEntry("Meter_Config.dll").Open()))
                    writer.Write("new");
                using (var writer = new StreamWriter(zip.CreateEntry("Resources/TranslateApp.txt").Open()))
                    writer.Write("{}");
            }
            var previous = Environment.CurrentDirectory;
            var progress = new List<int>();
            var completed = false;
            try
            {
                Environment.CurrentDirectory = folder;
                var updater = new AppUpdater(new StartParameters { AppName = "Meter_Config", ZipLink = string.Empty });
                updater.UpdateProgress += (description, value) => progress.Add(value);
                updater.UpdateCompleted += () => completed = true;

                updater.StartUpdate();
            }
            finally
            {
                Environment.CurrentDirectory = previous;
            }

            Assert.True(completed);
            Assert.Equal(new[] { 20, 50, 95 }, progress);
            Assert.Equal("new", File.ReadAllText(Path.Combine(folder, "Meter_Config.dll")));
            Assert.Equal("{}", File.ReadAllText(Path.Combine(folder, "Resources", "TranslateApp.txt")));
            Assert.False(File.Exists(Path.Combine(folder, "MConfig_Debug.zip")));
        }

        [Fact]
        public async Task UpdateCheck_ComparesServedLastVersionWithCurrentVersion()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var server = new HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            _ = Task.Run(async () =>
            {
                while (true)
                {
                    var context = await server.GetContextAsync();
                    var file = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "UpdateInfo.xml"));
                    context.Response.OutputStream.Write(file, 0, file.Length);
                    context.Response.Close();
                }
            });
            Settings.Default.UpdateServer = $"http://127.0.0.1:{port}/UpdateInfo.xml";

            async Task<(UpdateStatus, UpdateInfo)> Check(Version current)
            {
                var result = new TaskCompletionSource<(UpdateStatus, UpdateInfo)>();
                UpdateManager.UpdateCheckCompletedHandler completed = (status, info) => result.TrySetResult((status, info));
                UpdateManager.Instance.InitManager(current, "");
                UpdateManager.Instance.UpdateCheckCompleted += completed;
                UpdateManager.Instance.StartCheckUpdates();
                try
                {
                    return await result.Task.WaitAsync(TimeSpan.FromSeconds(10));
                }
                finally
                {
                    UpdateManager.Instance.UpdateCheckCompleted -= completed;
                }
            }

            var (newer, info) = await Check(new Version(1, 0, 0, 0));
            Assert.Equal(UpdateStatus.AvailableUpdate, newer);
            Assert.Equal("http://127.0.0.1:8080/MConfig_Debug.zip", info.ZipLink);
            Assert.Equal(UpdateStatus.NoUpdate, (await Check(Version.Parse(info.LastVersion))).Item1);
        }
    }
}
