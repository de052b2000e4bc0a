/*
 * Rebuilds a path with each directory and file name spelled as stored on disk, by asking each
 * parent directory to list the child by name.
 */
using System.IO;

namespace Lannera.VSPlugin.Core.Source.Utils
{
    public static class FileUtils
    {
        /// <summary>
        /// Recurses up to the root, which is returned as given; GetDirectories(name)[0] throws when
        /// the directory does not exist.
        /// </summary>
        public static string GetProperDirectoryCapitalization(this DirectoryInfo dirInfo)
        {
            DirectoryInfo parentDirInfo = dirInfo.Parent;
            if (parentDirInfo == null)
            {
                return dirInfo.Name;
            }
            return Path.Combine(parentDirInfo.GetProperDirectoryCapitalization(),
                parentDirInfo.GetDirectories(dirInfo.Name)[0].Name);
        }

        public static string GetProperFilePathCapitalization(this FileInfo fileInfo)
        {
            DirectoryInfo dirInfo = fileInfo.Directory;
            var fullPath = Path.Combine(dirInfo.GetProperDirectoryCapitalization(),
                dirInfo.GetFiles(fileInfo.Name)[0].Name);
            // The root part is then replaced with Directory.GetDirectoryRoot of the directory's
            // full path.
            fullPath = fullPath.Replace(Path.GetPathRoot(fullPath),
                dirInfo.GetProperDriveCapitalization());
            return fullPath;
        }

        public static string GetProperDriveCapitalization(this DirectoryInfo dirInfo)
        {
            return Directory.GetDirectoryRoot(dirInfo.FullName);
        }
    }
}
