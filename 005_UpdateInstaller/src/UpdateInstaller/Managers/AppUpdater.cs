/*
 * Installs an update from a ZIP archive and reports its progress, failure or completion through
 * three events. StartUpdate is the public entry point. It unpacks the archive found in the current
 * directory into a fresh temporary folder, deletes the archive and copies the extracted files into
 * the current directory. The private methods form a second chain: BackupCurrentVersion copies the
 * application's files into a backup folder under the user's application data, and DownloadUpdate
 * fetches the archive there. ExtractUpdate then writes the entries out, falling back to
 * ApplyBackup, which restores the copied files and reports failure.
 */
using System;
using System.IO;
using System.Net;
using System.ComponentModel;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;

namespace UpdateInstaller.Managers
{
    public class AppUpdater
    {
        public delegate void UpdateCompletedHandler();
        public delegate void UpdateFailedHandler(string error);
        public delegate void UpdateProgressHandler(string description, int progress);

        public event UpdateCompletedHandler UpdateCompleted;
        public event UpdateFailedHandler UpdateFailed;
        public event UpdateProgressHandler UpdateProgress;

        private string updateUrl;
        private string directory;
        private string archiveName;
        private string backupPath;

        public AppUpdater(StartParameters updateParams)
        {
            updateUrl = updateParams.ZipLink;
            directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), updateParams.AppName);
            archiveName = Path.Combine(directory, "update.zip");
            backupPath = Path.Combine(directory, "backup");
        }

        public void StartUpdate()
        {
            UpdateProgress?.Invoke("Распаковка", 20);

            try
            {
                // A new GUID gives each run its own folder under the system temp path.
                string tempFolderPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

                if (Directory.Exists(tempFolderPath))
                {
                    Directory.Delete(tempFolderPath);
                }

                Directory.CreateDirectory(tempFolderPath);

                FastZip unpack = new FastZip();
                // A null filter makes FastZip extract every entry.
                string filterExtract = null;
                string zipPath = Path.Combine(Environment.CurrentDirectory, "MConfig_Debug.zip");
                unpack.ExtractZip(zipPath, tempFolderPath, filterExtract);

                if (File.Exists(zipPath))
                {
                    File.Delete(zipPath);
                }

                UpdateProgress?.Invoke("Перемещение разархивированных файлов", 50);

                // The extracted tree is handed to FileCopyService.CopyDirectory with the current
                // directory as target.
                FileCopyService.CopyDirectory(tempFolderPath, Environment.CurrentDirectory);
                Console.WriteLine("Архив успешно разархивирован и файлы перемещены в указанную папку.");
            }
            catch
            {
                // Any exception from extraction, deletion or copying ends the update here, so
                // UpdateCompleted is not raised.
                Console.WriteLine("Произошла ошибка при разархивировании файла: ");
                UpdateFailed?.Invoke("Произошла ошибка при обновлении");
                return;
            }

            UpdateProgress?.Invoke("Запуск", 95);
            UpdateCompleted?.Invoke();
        }

        /// <summary>
        /// Removes an earlier backup folder recursively and a stale update.zip. The backup copy
        /// uses File.Copy without overwrite, which would throw if an old file were still there.
        /// </summary>
        private void CleanDirectory()
        {
            if (Directory.Exists(backupPath))
                Directory.Delete(backupPath, true);

            if (File.Exists(archiveName))
                File.Delete(archiveName);
        }

        private void BackupCurrentVersion()
        {

            UpdateProgress?.Invoke("Создание резервной копии приложения", 0);

            try
            {
                string executableFolderPath = AppDomain.CurrentDomain.BaseDirectory;
                CleanDirectory();

                // Only top-level files of the executable folder are listed, so subfolders are not
                // backed up.
                var files = Directory.GetFiles(executableFolderPath);
                Directory.CreateDirectory(backupPath);

                foreach (var file in files)
                {
                    File.Copy(file, Path.Combine(backupPath, Path.GetFileName(file)));
                }

                // The download starts only after every file was copied, because any copy failure
                // jumps to the catch first.
                DownloadUpdate(); 
            }
            catch (Exception ex) 
            {
                Console.WriteLine(ex.Message); 
                UpdateFailed?.Invoke("Невозможно создать резервную копию");
            }
        }

        private void ApplyBackup()
        {
            // Each backup file is copied back with overwrite; a failing file is logged and skipped
            // so the rest are still restored.
            var files = Directory.GetFiles(backupPath);
            foreach (var file in files)
            { 
                try
                {
                    File.Copy(file, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(file)), true);
                }
                catch (Exception ex) { Console.WriteLine(ex.Message); }
            }

            UpdateFailed.Invoke("Произошла ошибка при обновлении");
        }

        private void DownloadUpdate()
        {
            WebClient webClient = new WebClient();

            webClient.DownloadProgressChanged += (object sender, DownloadProgressChangedEventArgs e) =>
            {
                UpdateProgress?.Invoke("Загрузка обновления", e.ProgressPercentage);
            };

            webClient.DownloadFileCompleted += (object sender, AsyncCompletedEventArgs e) =>
            {
                // Cancellation or a transfer error stops the chain, so extraction runs only on a
                // complete download.
                if (e.Cancelled || e.Error != null)
                {
                    UpdateFailed?.Invoke("Ошибка при загрузке обновления");
                }
                else
                {
                    ExtractUpdate();
                }
            };

            // The try covers only the start: a malformed updateUrl makes new Uri throw here, while
            // transfer errors arrive in the completion handler.
            try
            {
                webClient.DownloadFileAsync(new Uri(updateUrl), archiveName);
            }
            catch (Exception ex)
            { 
                Console.WriteLine(ex.Message);
                UpdateFailed?.Invoke("Ошибка при загрузке обновления");
            }
        }

        /// <summary>
        /// Recursively mirrors sourceDir into targetDir, creating folders and overwriting files, so
        /// sourceDir\a\b.txt lands at targetDir\a\b.txt.
        /// </summary>
        private void Copy(string sourceDir, string targetDir)
        {
            Directory.CreateDirectory(targetDir);

            foreach (var file in Directory.GetFiles(sourceDir))
                File.Copy(file, Path.Combine(targetDir, Path.GetFileName(file)), true);

            foreach (var directory in Directory.GetDirectories(sourceDir))
                Copy(directory, Path.Combine(targetDir, Path.GetFileName(directory)));
        }

        private void ExtractUpdate()
        {
            try
            {
                using (ZipInputStream zipInputStream = new ZipInputStream(File.OpenRead(archiveName)))
                {
                    ZipEntry sourceFile;

                    while ((sourceFile = zipInputStream.GetNextEntry()) != null)
                    {
                        // For an entry "bin/a.dll" this is "bin", created relative to the current
                        // directory; for a root entry "a.dll" it is empty and nothing is created.
                        string directoryName = Path.GetDirectoryName(sourceFile.Name);

                        if (directoryName.Length > 0)
                        {
                            Directory.CreateDirectory(directoryName);
                        }

                        // Directory entries have an empty file name and are skipped below, and
                        // files are written under their bare name in the current directory.
                        string fileName = Path.GetFileName(sourceFile.Name);


                        {
                            string nameUpdateInstaller = fileName;

                            // Any name containing these strings gets "New" before that part, so
                            // "UpdateInstaller.exe" is written as "NewUpdateInstaller.exe" rather
                            // than over the existing file.
                            nameUpdateInstaller = nameUpdateInstaller.Replace("UpdateInstaller", "NewUpdateInstaller");

                            nameUpdateInstaller = nameUpdateInstaller.Replace("ICSharpCode.SharpZipLib", "NewICSharpCode.SharpZipLib");

                            if (fileName != String.Empty)
                            {
                                using (FileStream fileStream = File.Create(nameUpdateInstaller))
                                {
                                    int size = 2048;
                                    byte[] data = new byte[2048];

                                    // Copies the current entry in 2048-byte chunks; Read returns 0
                                    // at the end of that entry, not of the whole archive.
                                    while (true)
                                    {
                                        size = zipInputStream.Read(data, 0, data.Length);

                                        if (size > 0)
                                        {
                                            fileStream.Write(data, 0, size);
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                UpdateCompleted?.Invoke();
            }
            catch (Exception)
            {
                // Any failure while reading or writing restores the backup, which then reports the
                // failure.
                ApplyBackup();
            }
        }

        /// <summary>
        /// Creates the parent folder of fullName if it is missing; a bare file name has an empty
        /// parent and is left alone.
        /// </summary>
        private void CreateDirectory(string fullName)
        {
            var directoryName = Path.GetDirectoryName(fullName);

            if (directoryName != String.Empty && !Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }
        }
    }
}
