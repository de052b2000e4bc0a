namespace Lannera.VSPlugin.Core.Source.Services.Tern
{
    #region

    using System;
    using System.Collections.Generic;
    using System.IO;
    using Annotations;
    using Contracts.Infrastructure;
    using Contracts.Services;
    using Aspects;

    #endregion

    /// <summary>
    /// Observes all JavaScript files in the specified paths for changes while
    /// this object is alive and accordingly updates the supplied Lannera Tern API.
    /// </summary>
    public partial class FileMonitor : IFileMonitor
    {
        private readonly IExtService _extService;
        private readonly IParserClient _parserClient;
        private readonly IFileManager _fileManager;
        private readonly List<FileSystemWatcher> _fileWatchers;
        private string _rootPath;

        [LogExceptionsAndContinue]
        public FileMonitor(IExtService extService, IParserClient parserClient, IFileManager fileManager)
        {
            if (extService == null)
            {
                throw new ArgumentNullException(nameof(extService));
            }

            if (parserClient == null)
            {
                throw new ArgumentNullException(nameof(parserClient));
            }

            if (fileManager == null)
            {
                throw new ArgumentNullException(nameof(fileManager));
            }

            _extService = extService;
            _parserClient = parserClient;
            _fileManager = fileManager;

            _fileWatchers = new List<FileSystemWatcher>();
        }

        /// <summary>
        /// Monitors the validity of project files in the path provided
        /// by subscribing to events such as create, edit and delete. When
        /// an event occurs, all Tern artifacts that are affected are updated
        /// accordingly.
        /// </summary>
        /// <param name="path">The path to begin indexing.</param>
        /// <param name="isSolution">Whether external SDK locations are monitored as well.</param>
        public void Initialize([NotNull] string path, bool isSolution = false)
        {
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            _rootPath = path;

            MonitorProjectFiles(path);

            if (!isSolution) return;

            //now allow for a third-party SDK location
            var extSdks = _extService.GetExternalSdkPaths(path);
            foreach (var extSdk in extSdks)
            {
                MonitorProjectFiles(extSdk);
            }
        }

        /// <summary>
        /// Close filewatchers to disallow for further filesystem updates.
        /// </summary>
        public void Close()
        {
            Suspend();

            foreach (var filewatcher in _fileWatchers)
            {
                filewatcher.Dispose();
            }
            _fileWatchers.Clear();
        }

        /// <summary>
        /// Enables real-time monitoring of the filesystem for changes
        /// </summary>
        public void Enable()
        {
            MonitorStatus(true);
        }

        /// <summary>
        /// Suspends real-time monitoring of the filesystem.
        /// </summary>
        public void Suspend()
        {
            MonitorStatus(false);
        }

        /// <summary>
        /// Turns the raising of file changing events on or off for
        /// every watcher
        /// </summary>
        private void MonitorStatus(bool enabled)
        {
            foreach (var filewatcher in _fileWatchers)
            {
                filewatcher.EnableRaisingEvents = enabled;
            }
        }

        /// <summary>
        /// Sets up a project watcher to monitor files created, changed
        /// or deleted.
        /// </summary>
        /// <param name="path">Path to the root of the project to monitor.</param>
        private void MonitorProjectFiles(string path)
        {
            var fileWatcher = new FileSystemWatcher
            {
                Path = path,
                Filter = "*.js",
                IncludeSubdirectories = true,
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName
                               | NotifyFilters.LastWrite
            };

            fileWatcher.Created += OnJavaScriptFileCreatedOrChanged;
            fileWatcher.Deleted += OnJavaScriptFileDeleted;
            fileWatcher.Renamed += OnJavaScriptFileRenamed;
            fileWatcher.Changed += OnJavaScriptFileCreatedOrChanged;

            fileWatcher.EnableRaisingEvents = true;
            _fileWatchers.Add(fileWatcher);
        }

        /// <summary>
        /// Renames a file in the internal Parser, passing it the
        /// content of the renamed file
        /// </summary>
        private async void OnJavaScriptFileRenamed(object sender, RenamedEventArgs e)
        {
            if (IsInsideBuildDirectory(e.FullPath)) return;

            try
            {
                var fileContent = await _fileManager.ReadAllTextFromFileAsync(e.FullPath);
                _parserClient.RenameFile(e.FullPath, e.OldFullPath, fileContent);
            }
            catch (Exception)
            {
                // the file is gone or stayed locked, or the parser refused it: an event handler must not throw
            }
        }

        /// <summary>
        /// Removes a file from the internal parser when it is deleted
        /// </summary>
        private void OnJavaScriptFileDeleted(object sender, FileSystemEventArgs e)
        {
            // local build directory changes are irrelevant for autocomplete,
            // so, ignore builds
            if (IsInsideBuildDirectory(e.FullPath)) return;

            _parserClient.RemoveFile(e.FullPath);
            
        }

        /// <summary>
        /// Passes a file's content to the internal Tern parser when the
        /// file is created or changed
        /// </summary>
        private async void OnJavaScriptFileCreatedOrChanged(object sender, FileSystemEventArgs e)
        {
            // local build directory changes are irrelevant for autocomplete,
            // so, ignore builds
            if (IsInsideBuildDirectory(e.FullPath)) return;

            try
            {
                var fileContent = await _fileManager.ReadAllTextFromFileAsync(e.FullPath);
                _parserClient.UpdateFile(e.FullPath, fileContent);
            }
            catch (Exception)
            {
                // the file is gone or stayed locked, or the parser refused it: an event handler must not throw
            }
        }

        private bool IsInsideBuildDirectory([NotNull] string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            return path.Replace(_rootPath, string.Empty).Contains(@"\build\");
        }
    }
}
