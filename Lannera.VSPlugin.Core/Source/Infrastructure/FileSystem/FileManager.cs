using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Core.Source.Utils;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Lannera.VSPlugin.Core.Source.Infrastructure.FileSystem
{
    public class FileManager : IFileManager
    {
        public void MoveFile(string sourceFileName, string destFileName)
        {
            File.Move(sourceFileName, destFileName);
        }

        public void DeleteFile(string path)
        {
            try
            {
                File.Delete(path);
            }
            catch (DirectoryNotFoundException)
            {
            }
        }

        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public string ReadAllTextFromFile(string path)
        {
            return File.ReadAllText(path);
        }

        public string ReadAllTextFromFileNonBlocking(string path)
        {
            var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            using (var streamReader = new StreamReader(fs))
            {
                return streamReader.ReadToEnd();
            }
        }

        public string[] ReadAllLinesFromFile(string path)
        {
            return File.ReadAllLines(path);
        }

        public Task<string> ReadAllTextFromFileAsync(string path)
        {
            var tcs = new TaskCompletionSource<string>();

            MiscUtils.RunWithDelayInLoop(100, () => ReadAllTextIfNotLocked(path, tcs), () => !tcs.Task.IsCompleted, 10, () =>
            {
                tcs.TrySetResult(null);
            });

            return tcs.Task;
        }

        public void WriteAllTextToFile(string path, string content)
        {
            File.WriteAllText(path, content);
        }

        public bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public string GetParentDirectory(string path)
        {
            var parent = Directory.GetParent(path);

            return parent != null ? parent.FullName : null;
        }

        public string GetDirectoryName(string path)
        {
            return new DirectoryInfo(path).Name;
        }

        public string[] GetFiles(string path)
        {
            return Directory.GetFiles(path);
        }

        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption)
        {
            return Directory.GetFiles(path, searchPattern, searchOption);
        }

        public string[] GetDirectories(string path)
        {
            return Directory.GetDirectories(path);
        }

        public string[] GetDirectories(string path, string pattern, SearchOption searchOption)
        {
            return Directory.GetDirectories(path, pattern, searchOption);
        }

        public string GetProperFilePathCapitalization(string fileName)
        {
            return FileUtils.GetProperFilePathCapitalization(new FileInfo(fileName));
        }

        public string GetProperDirectoryCapitalization(string directoryName)
        {
            return FileUtils.GetProperDirectoryCapitalization(new DirectoryInfo(directoryName));
        }

        public string GetSpecialFolder(Environment.SpecialFolder specialFolder)
        {
            return Environment.GetFolderPath(specialFolder);
        }

        public DirectoryInfo CreateDirectory(string directory)
        {
            return Directory.CreateDirectory(directory);
        }


        public string GetFullPath(string path)
        {
            return Path.GetFullPath(path);
        }

        public void CopyFile(string sourceFileName, string destFileName)
        {
            File.Copy(sourceFileName, destFileName);
        }

        public void CopyDirectory(string sourcePath, string destinationPath)
        {
            if (!DirectoryExists(destinationPath))
            {
                Directory.CreateDirectory(destinationPath);
            }

            //Now Create all of the directories
            foreach (string dirPath in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
            {
                var destPath = destinationPath + dirPath.Substring(sourcePath.Length);
                if (!Directory.Exists(destPath))
                {
                    Directory.CreateDirectory(destPath);
                }
            }

            //Copy all the files & Replaces any files with the same name
            foreach (string newPath in Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories))
            {
                var destPath = destinationPath + newPath.Substring(sourcePath.Length);
                File.Copy(newPath, destPath, true);
            }
        }

        public void DeleteDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        static void ReadAllTextIfNotLocked(string path, TaskCompletionSource<string> source)
        {
            if (!File.Exists(path))
            {
                source.TrySetException(new InvalidOperationException(Errors.FileNotExist));
                return;
            }

            try
            {
                var content = File.ReadAllText(path);
                source.TrySetResult(content);
            }
            catch (IOException)
            {
            }
        }
    }
}
