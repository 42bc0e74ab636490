using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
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
    }
}
