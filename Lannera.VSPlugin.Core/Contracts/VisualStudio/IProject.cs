/*
 * Declares a project abstraction that exposes assembly and folder paths, names, a settable Lannera
 * nature flag, file additions, saving, a start page and Ext app lookup.
 */
namespace Lannera.VSPlugin.Core.Contracts.VisualStudio
{
    public interface IProject
    {
        string AssemblyPath { get; }

        string AssemblyName { get; }

        string AssemblyFolder { get; }

        string ProjectFolder { get; }

        string ProjectName { get; }

        bool IsLanneraNature { get; set; }

        void AddFromDirectory(string directory);

        void AddFromDirectoryIfExist(string directory);

        void AddFromFile(string path);

        void Save();

        /// <summary>
        /// Globals are object values stored under string keys, and GlobalExists lets callers check
        /// whether a key is present.
        /// </summary>
        object GetGlobal(string key);

        void SetGlobal(string key, object value);

        string FullName { get; }

        bool GlobalExists(string key);

        bool IsWebSite { get; }

        string[] GetExtApps();

        void SetStartPage(string url);
    }
}
