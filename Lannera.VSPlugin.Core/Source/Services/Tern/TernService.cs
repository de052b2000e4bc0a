/*
 * Starts, watches and stops an external Tern process for a solution and reports its parsing
 * progress. StartParser either adopts a port from VS_TERN_PORT, in which case it launches nothing,
 * or picks a random port and launches the executable with the port, solution folder and license
 * file as arguments. Progress comes from a status.json file under the solution's .lannera folder:
 * after launch, a task waits for that file and then watches it for writes to update the status
 * bar. StopParser kills or closes the process, drops the watcher and clears the state.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Source.Infrastructure.Process;
using Lannera.VSPlugin.Core.Source.Utils;
using Errors = Lannera.VSPlugin.Core.Resources.Errors;
using Texts = Lannera.VSPlugin.Core.Resources.Texts;

namespace Lannera.VSPlugin.Core.Source.Services.Tern
{
    public class TernService : IParserService
    {
        private readonly IFileManager _fileManager;
        private readonly IProcessFactory _processFactory;
        private readonly IStatusBar _statusBar;
        private readonly ILogger _logger;
        private readonly ILicenseService _licenseService;
        private readonly IMessageBox _messageBox;
        private FileSystemWatcher _fileWatcher;
        private IProcess _ternProcess;
        /// <summary>
        /// Static, so every instance sees the last port set; ResetTern sets it back to 0.
        /// </summary>
        private static int _port;
        private int _ternProgress;
        private string _solutionLocation;
        private string _ternExecutableFullName;

        public int Port
        {
            // The environment variable takes precedence whenever it parses to a positive number.
            get { return GetPortFromEnvVariable() > 0 ? GetPortFromEnvVariable() : _port; }
        }

        public string TernStatusFilePath
        {
            // For a solution at C:\Src\App, this is C:\Src\App\.lannera\temp\.ide\status.json.
            get { return Path.Combine(TernWorkingDirectory, "temp", ".ide", "status.json"); }
        }

        private string TernWorkingDirectory
        {
            get { return Path.Combine(_solutionLocation, ".lannera"); }
        }

        private string TernExecutableName
        {
            get
            {
                return Environment.Is64BitOperatingSystem ? "tern-win64.exe" : "tern-win32.exe";
            }
        }

        private string TernArguments
        {
            get
            {
                // The paths are quoted so that spaces do not split them. The field _port is read
                // here, so it must be set before these arguments are built.
                return string.Format("--port {0} --dir \"{1}\" --license \"{2}\" --app vs", _port, _solutionLocation,
                    _licenseService.GetLicenseFilePath());
            }
        }

        private string TernExecutableFullName
        {
            get
            {
                // Computed once and cached; the assignment inside the conditional both stores and
                // returns the path.
                return _ternExecutableFullName.IsNullOrEmpty()
                    ? _ternExecutableFullName = Path.Combine(Constants.WorkingDirectory, "Tern", TernExecutableName)
                    : _ternExecutableFullName;
            }
        }

        public bool IsStarted
        {
            get
            {
                // A positive VS_TERN_PORT counts as started even though no process of this service
                // exists.
                return GetPortFromEnvVariable() > 0 || (_ternProcess != null && _ternProcess.IsRunning());
            }
        }

        public bool IsParsing
        {
            get
            {
                var current = GetParsingProgress();
                // Both 0 and 100 count as idle: 0 also covers a missing or unreadable status file,
                // and 100 means parsing has finished.
                return current > 0 && current < 100;
            }
        }

        public bool IsReady
        {
            get
            {
                return IsStarted && !IsParsing;
            }
        }

        public TernService(IFileManager fileManager, IProcessFactory processFactory, IStatusBar statusBar, ILogger logger,
            ILicenseService licenseService, IMessageBox messageBox)
        {
            if (fileManager == null)
                throw new ArgumentNullException(nameof(fileManager));
            if (processFactory == null)
                throw new ArgumentNullException(nameof(processFactory));
            if (statusBar == null)
                throw new ArgumentNullException(nameof(statusBar));
            if (logger == null)
                throw new ArgumentNullException(nameof(logger));
            if (licenseService == null)
                throw new ArgumentNullException(nameof(licenseService));
            if (messageBox == null)
                throw new ArgumentNullException(nameof(messageBox));

            _fileManager = fileManager;
            _processFactory = processFactory;
            _statusBar = statusBar;
            _logger = logger;
            _licenseService = licenseService;
            _messageBox = messageBox;
        }

        public void StartParser(string solutionLocation)
        {
            if (solutionLocation.IsNullOrEmpty())
                throw new ArgumentNullException(nameof(solutionLocation));

            // Trailing backslashes are removed; otherwise --dir would end in \", which Windows
            // argument parsing reads as a literal quote.
            _solutionLocation = solutionLocation.TrimEnd('\\');
            _ternProgress = 0;
            // Clears the previous run's status so progress starts from 0; this happens even when
            // the parser is already running.
            _fileManager.DeleteFile(TernStatusFilePath);

            if (IsStarted)
                return;

            // A Tern instance given by VS_TERN_PORT is used as is, and no process is started.
            _port = GetPortFromEnvVariable();

            if (_port > 0)
                return;

            // The port must be set before TernArguments is read on the next line.
            _port = GeneratePortNumber();
            _ternProcess = _processFactory.CreateProcess(TernExecutableFullName, TernArguments);
            _ternProcess.OutputDataReceived += (sender, eventArgs) => _logger.Info(eventArgs.Data);
            _ternProcess.Exited += OnTernProcessExited;

            try
            {
                _ternProcess.Start();
                _ternProcess.BeginOutputReadLine();
                StartStatusMonitoringAsync();
            }
            catch (Exception)
            {
                // Clears the process, progress and port before rethrowing, so IsStarted reads
                // false after a failed start.
                ResetTern();
                throw;
            }
        }

        /// <summary>
        /// Any read or parse failure gives 0; this includes a missing file, a partly written file
        /// and a missing pctComplete value.
        /// </summary>
        public int GetParsingProgress()
        {
            try
            {
                var content = _fileManager.ReadAllTextFromFileNonBlocking(TernStatusFilePath);
                var json = JObject.Parse(content);
                return json.Value<int>("pctComplete");
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public void StopParser()
        {
            // With no running process of this service, only the watcher is dropped and the
            // remaining state is kept.
            if (_ternProcess == null || !_ternProcess.IsRunning())
            {
                StopStatusMonitoring();
                return;
            }

            // A process still parsing is killed, while an idle one is asked to close.
            if (IsParsing)
                _ternProcess.Kill();
            else
                _ternProcess.GracefullyClose();

            StopStatusMonitoring();
            ResetTern();
        }

        public void RestartParser(string solutionLocation)
        {
            StopParser();
            StartParser(solutionLocation);
        }

        private async void StartStatusMonitoringAsync()
        {
            // The process is captured before waiting. A stop or restart during the wait replaces
            // or clears _ternProcess, and this run then gives up instead of watching the new run's
            // folder.
            var ternProcess = _ternProcess;
            await WaitUntilStatusFileExists();
            // the parser was stopped meanwhile, or never wrote its status
            if (ternProcess != _ternProcess || !_fileManager.DirectoryExists(_fileManager.GetParentDirectory(TernStatusFilePath)))
                return;
            // Only LastWrite changes to status.json raise events.
            _fileWatcher = new FileSystemWatcher
            {
                Path = _fileManager.GetParentDirectory(TernStatusFilePath),
                Filter = "status.json",
                NotifyFilter = NotifyFilters.LastWrite
            };
            _fileWatcher.Changed += OnStatusFileChanged;
            _fileWatcher.EnableRaisingEvents = true;
        }

        private void StopStatusMonitoring()
        {
            if (_fileWatcher == null)
                return;

            _fileWatcher.EnableRaisingEvents = false;
            _fileWatcher.Dispose();
            _fileWatcher = null;
        }

        private async Task WaitUntilStatusFileExists()
        {
            // Polls up to 25 times at 200 ms, then returns without error after about 5 seconds,
            // whether or not the file appeared.
            var timeFrame = 25;
            while (timeFrame > 0 && !_fileManager.FileExists(TernStatusFilePath))
            {
                await Task.Delay(200);
                timeFrame--;
            }
        }

        /// <summary>
        /// Progress above 0 and below 100 updates the status bar, 100 hides it, and any other value
        /// is ignored.
        /// </summary>
        private void OnStatusFileChanged(object sender, FileSystemEventArgs e)
        {
            if (!IsStarted)
                return;

            _ternProgress = GetParsingProgress();
            if (_ternProgress > 0 && _ternProgress < 100)
                _statusBar.ShowProgress(Texts.ParsingJSFiles, _ternProgress, 100);
            else if (_ternProgress == 100)
                _statusBar.HideProgress();
        }

        private static int GeneratePortNumber()
        {
            // Picks a port from 48000 to 50999, because the upper bound of Next is exclusive.
            return new Random().Next(48000, 51000);
        }

        private static int GetPortFromEnvVariable()
        {
            var envPortVar = Environment.GetEnvironmentVariable("VS_TERN_PORT");
            var port = 0;

            // A missing or non-numeric variable gives 0, meaning that no external port is set.
            if (!int.TryParse(envPortVar, out port))
                port = 0;

            return port;
        }

        private void ResetTern()
        {
            _ternProcess = null;
            _ternProgress = 0;
            _port = 0;
        }

        private void OnTernProcessExited(object sender, EventArgs e)
        {
            // The sender is cast to Process, so this handler only works for events raised by a
            // System.Diagnostics.Process.
            var process = new ProcessWrapper((Process)sender);
            CheckError(process);

            // Hides a progress bar left mid-parse when the status file still shows an unfinished
            // value.
            if (IsParsing)
                _statusBar.HideProgress();
        }

        private void CheckError(IProcess process)
        {
            string message;

            // Exit code 78 maps to the invalid IDE config message without reading stderr. Any
            // other exit shows a message only when the process wrote to stderr, and only that case
            // is logged.
            if (process.GetExitCode() == 78)
            {
                message = Errors.InvalidIdeConfigFile;
            }
            else
            {
                var processError = process.ReadStandardErrorToEnd();

                if (processError.IsNullOrEmpty())
                    return;

                message = string.Format(Errors.TernExitedWithError, process.GetExitCode(), processError);
                _logger.Error(message);
            }

            _messageBox.ShowMessage(message);
        }
    }
}
