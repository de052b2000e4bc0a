/*
 * File system abstraction covering reading, writing, copying, moving and deleting files and
 * directories, plus listing them and helpers for paths and capitalization. Callers depend on this
 * interface rather than on static System.IO calls, so any implementation can be passed in. The
 * types in its signatures (SearchOption, DirectoryInfo, Environment.SpecialFolder) still come from
 * the BCL.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Lannera.VSPlugin.Core.Contracts.Infrastructure
{
    public interface IFileManager
    {
        void MoveFile(string sourceFileName, string destFileName);

        void DeleteFile(string path);

        bool FileExists(string path);

        string GetProperDirectoryCapitalization(string value);

        string ReadAllTextFromFile(string path);

        string ReadAllTextFromFileNonBlocking(string path);

        string[] ReadAllLinesFromFile(string path);

        Task<string> ReadAllTextFromFileAsync(string path);

        void WriteAllTextToFile(string path, string content);

        bool DirectoryExists(string path);

        string GetParentDirectory(string path);

        string GetDirectoryName(string path);

        string[] GetFiles(string path);

        /// <summary>
        /// SearchOption.TopDirectoryOnly limits the search to the given folder, while
        /// AllDirectories also searches subfolders.
        /// </summary>
        string[] GetFiles(string path, string searchPattern, SearchOption searchOption);

        string[] GetDirectories(string path);

        string[] GetDirectories(string path, string pattern, SearchOption searchOption);

        string GetProperFilePathCapitalization(string fileName);

        string GetSpecialFolder(Environment.SpecialFolder specialFolder);

        /// <summary>
        /// Returns the BCL DirectoryInfo, so this member still exposes the real file system type.
        /// </summary>
        DirectoryInfo CreateDirectory(string directory);

        string GetFullPath(string path);

        void CopyFile(string sourceFileName, string destFileName);

        void CopyDirectory(string sourcePath, string destinationPath);

        void DeleteDirectory(string path);
    }
}
