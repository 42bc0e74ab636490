/*
 * Recursively copies a directory tree. It creates the destination if needed, copies each file at
 * the current level, and then recurses into each subdirectory with the matching destination path.
 * A file that fails to copy has its error written to the console and is skipped. Errors from
 * listing or creating directories are not caught and propagate.
 */
using System;
using System.IO;

namespace UpdateInstaller.Managers
{
    public class FileCopyService
    {
        public static void CopyDirectory(string sourceDirectory, string destinationDirectory)
        {
            if (!Directory.Exists(destinationDirectory))
            {
                Directory.CreateDirectory(destinationDirectory);
            }

            foreach (string filePath in Directory.GetFiles(sourceDirectory))
            {
                string filename = Path.GetFileName(filePath);
                string destinationFilePath = Path.Combine(destinationDirectory, filename);

                try
                {
                    // Passing true overwrites any file already at the destination.
                    File.Copy(filePath, destinationFilePath, true);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Ошибка перемещения файла:" + ex.Message);
                }
            }

            foreach (string directoryPath in Directory.GetDirectories(sourceDirectory))
            {
                string directoryName = Path.GetFileName(directoryPath);
                string destinationSubDirectory = Path.Combine(destinationDirectory, directoryName);

                // For example, copying A to D sends A\b\c.txt to D\b\c.txt, because each level
                // appends its own directory name.
                CopyDirectory(directoryPath, destinationSubDirectory);
            }
        }
    }
}
