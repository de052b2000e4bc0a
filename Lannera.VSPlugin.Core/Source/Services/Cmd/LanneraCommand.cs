/*
 * Runs the lannera.exe command-line tool for app, workspace and package generation, app refresh,
 * builds and file watching, and streams its output to an output window pane and the logger. Each
 * public command builds an argument string in a static helper, sets _outputPane, then calls Run,
 * which blocks until the process exits, or RunAsync, whose task completes with the exit code from
 * the Exited event. Commands taking only an app location read the tool folder from the key-value
 * store after EnsureCmdLocation passes. Watch processes are kept in a static dictionary shared by
 * every instance, keyed by app location, so StopAppWatch can find them later.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Lannera.VSPlugin.Core.Annotations;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.Views;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Source.Domain;
using Lannera.VSPlugin.Core.Source.Utils;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;

namespace Lannera.VSPlugin.Core.Source.Services.Cmd
{
    /// <summary>
    ///  Represents a Lannera Command wrapper.
    /// </summary>
    public class LanneraCommand : ILanneraCommand
    {
        private readonly IProcessFactory _processFactory;
        private readonly IKeyValueStore _keyValueStore;
        private readonly ICmdLocationView _cmdLocationView;
        private readonly ILogger _logger;
        /// <summary>
        /// Not readonly because RedirectOutput can swap it; WriteToOutput reads it on every line,
        /// so the swap also affects processes already running.
        /// </summary>
        private IOutputWindow _outputWindow;
        /// <summary>
        /// Read each time a line is written rather than captured at process start, so a later
        /// command on this instance redirects lines still arriving from an earlier process, such as
        /// a watch.
        /// </summary>
        private string _outputPane;
        /// <summary>
        /// Static, so a watch started through one instance can be stopped or queried through
        /// another; StartAppWatch overwrites an existing entry for the same location without
        /// stopping the earlier process.
        /// </summary>
        private static readonly IDictionary<string, IProcess> _appWatchProcesses;

        static LanneraCommand()
        {
            _appWatchProcesses = new Dictionary<string, IProcess>();
        }

        public LanneraCommand([NotNull]IProcessFactory processFactory, [NotNull]IOutputWindow outputWindow, 
            [NotNull]IKeyValueStore keyValueStore, [NotNull]ICmdLocationView cmdLocationView, [NotNull]ILogger logger)
        {
            if(processFactory == null)
            {
                throw new ArgumentNullException("processFactory");
            }
            if (outputWindow == null)
            {
                throw new ArgumentNullException("outputWindow");
            }
            if (keyValueStore == null)
            {
                throw new ArgumentNullException("keyValueStore");
            }
            if(cmdLocationView == null)
            {
                throw new ArgumentNullException("cmdLocationView");
            }
            if(logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            _processFactory = processFactory;
            _outputWindow = outputWindow;
            _keyValueStore = keyValueStore;
            _cmdLocationView = cmdLocationView;
            _logger = logger;
        }

        /// <summary>
        /// Generates an application.
        /// </summary>
        /// <param name="config">The configuration information on the app to generate.</param>
        public void GenerateApp(ExtAppInfo config)
        {
            // Validation happens here, so invalid or null config throws before the pane is set or
            // any process starts.
            var arguments = GetGenerateAppArguments(config);
            _outputPane = Texts.Lannera;
            Run(config.CmdLocation, arguments);
        }

        /// <summary>
        /// Asynchronically generates an application.
        /// </summary>
        /// <param name="config">The configuration information on the app to generate.</param>
        public async Task GenerateAppAsync(ExtAppInfo config)
        {
            var arguments = GetGenerateAppArguments(config);
            IProcess process;
            _outputPane = Texts.Lannera;
            // The process handle is discarded; the awaited task yields the exit code but does not
            // throw on a non-zero exit.
            await RunAsync(config.CmdLocation, arguments, null, out process);
        }

        /// <summary>
        /// Recompiles the app's JS from the provided JSON file.
        /// </summary>
        /// <param name="config">The configuration information on the app to refresh.</param>
        public void RefreshApp(ExtAppInfo config)
        {
            var arguments = GetRefreshAppArguments(config);
            _outputPane = Texts.Lannera;
            // The arguments carry no path, so the tool runs with TargetLocation as its working
            // directory to find the app.
            Run(config.CmdLocation, arguments, config.TargetLocation);
        }

        /// <summary>
        /// Asynchronically recompiles the app's JS from the provided JSON file.
        /// </summary>
        /// <param name="config">The configuration information on the app to refresh.</param>
        public async Task RefreshAppAsync(ExtAppInfo config)
        {
            var arguments = GetRefreshAppArguments(config);
            IProcess process;
            _outputPane = Texts.Lannera;
            await RunAsync(config.CmdLocation, arguments, config.TargetLocation, out process);     
        }

        /// <summary>
        /// Starts to watch file changes on an app and auto refresh changes.
        /// </summary>
        /// <param name="appLocation">The location of the app to watch.</param>
        /// <param name="enableInspector">Enables the web browser inspector.</param>
        /// <param name="enableFashion">Enables Fashion refresh.</param>
        public void StartAppWatch(string appLocation, bool enableInspector = false, bool enableFashion = false)
        {
            if (StringUtils.IsNullOrEmpty(appLocation))
            {
                throw new ArgumentNullException("appLocation");
            }
            // When no tool folder is stored and the form reports failure, the method returns
            // without starting anything and without throwing.
            if (!EnsureCmdLocation())
            {
                return;
            }

            var arguments = GetWatchAppArguments(enableInspector, enableFashion);
            var cmdLocation = _keyValueStore.GetValue<string>("CmdLocation");
            _outputPane = Texts.LanneraAppWatch;
            IProcess process;
            // The task is deliberately not awaited, so this returns as soon as the process has
            // started and the watch keeps running in the background.
            RunAsync(cmdLocation, arguments, appLocation, out process);
            _appWatchProcesses[appLocation] = process;
        }

        /// <summary>
        /// Stops to watch changes on an app.
        /// </summary>
        /// <param name="appLocation">The location of the app to watch.</param>
        public void StopAppWatch(string appLocation)
        {
            if (appLocation == null)
            {
                throw new ArgumentNullException("appLocation");
            }

            // When no process is found, the block is skipped but the watch pane is still cleared
            // and hidden below.
            var process = _appWatchProcesses.GetValue<string, IProcess>(appLocation);
            if (process != null)
            {
                process.Refresh();
                // Unsubscribing before closing stops further lines from being written into the
                // pane that is cleared just after.
                process.OutputDataReceived -= OutputDataReceivedHandler;
                process.GracefullyClose();
                // Kill is the fallback only when the graceful close left the process running.
                if (process.IsRunning())
                {
                    process.Kill();
                }

                _appWatchProcesses.Remove(appLocation);
            }

            _outputWindow.Clear(Texts.LanneraAppWatch);
            _outputWindow.Hide(Texts.LanneraAppWatch);
        }

        /// <summary>
        /// Stops to watch changes on all apps.
        /// </summary>
        public void StopAllAppWatches()
        {
            // The keys are copied first because StopAppWatch removes entries, and removing while
            // enumerating the live Keys collection would throw InvalidOperationException.
            var appLocations = _appWatchProcesses.Keys.ToList();
            appLocations.ForEach(StopAppWatch);
        }

        /// <summary>
        /// Returns a value indicating whether watch command is running on an application based on the application location.
        /// </summary>
        /// <param name="appLocation">The location of the app.</param>
        public bool AppWatchRunning(string appLocation)
        {
            if (appLocation == null)
            {
                throw new ArgumentNullException("appLocation");
            }

            var process = _appWatchProcesses.GetValue<string, IProcess>(appLocation);
            // An entry can outlive its process, so a watch that exited on its own reports false
            // while still stored.
            return process != null && process.IsRunning();
        }

        public void GenerateWorkspace([NotNull]ExtWorkspaceInfo config)
        {
            if(config == null)
            {
                throw new ArgumentNullException("config");
            }

            // Workspace generation passes no working directory, so the target path travels inside
            // the arguments.
            var arguments = GetGenerateWorkspaceArguments(config);
            _outputPane = Texts.Lannera;
            Run(config.CmdLocation, arguments);
        }

        public async Task GenerateWorkspaceAsync([NotNull]ExtWorkspaceInfo config)
        {
            if (config == null)
            {
                throw new ArgumentNullException("config");
            }

            var arguments = GetGenerateWorkspaceArguments(config);
            IProcess process;
            _outputPane = Texts.Lannera;
            await RunAsync(config.CmdLocation, arguments, null, out process);     
        }

        public void GeneratePackage(ExtPackageInfo config)
        {
            var arguments = GetGeneratePackageArguments(config);
            _outputPane = Texts.Lannera;
            // Package arguments hold no path, so TargetLocation is the working directory the tool
            // generates into.
            Run(config.CmdLocation, arguments, config.TargetLocation);
        }

        public async Task GeneratePackageAsync(ExtPackageInfo config)
        {
            var arguments = GetGeneratePackageArguments(config);
            IProcess process;
            _outputPane = Texts.Lannera;
            await RunAsync(config.CmdLocation, arguments, config.TargetLocation, out process);
        }

        /// <summary>
        /// Builds the app.
        /// </summary>
        /// <param name="appLocation">The location of the app to build.</param>
        /// <param name="buildType">The build type.</param>
        public void BuildApp(string appLocation, BuildType buildType)
        {
            if (StringUtils.IsNullOrEmpty(appLocation))
            {
                throw new ArgumentNullException("appLocation");
            }
            if (!EnsureCmdLocation())
            {
                return;
            }

            // The build type becomes the last argument, and the app location is used as the
            // working directory.
            var arguments = GetBuildAppArguments(buildType);
            var cmdLocation = _keyValueStore.GetValue<string>("CmdLocation");
            _outputPane = Texts.Build;
            Run(cmdLocation, arguments, appLocation);
        }

        /// <summary>
        /// Builds the app.
        /// </summary>
        /// <param name="appLocation">The location of the app to build.</param>
        /// <param name="buildType">The build type.</param>
        public async Task BuildAppAsync(string appLocation, BuildType buildType)
        {
            if (StringUtils.IsNullOrEmpty(appLocation))
            {
                throw new ArgumentNullException("appLocation");
            }
            if (!EnsureCmdLocation())
            {
                return;
            }

            var arguments = GetBuildAppArguments(buildType);
            var cmdLocation = _keyValueStore.GetValue<string>("CmdLocation");
            _outputPane = Texts.Build;
            IProcess process;
            await RunAsync(cmdLocation, arguments, appLocation, out process); 
        }

        /// <summary>
        /// Redirects the command output to a separate window.
        /// </summary>
        /// <param name="outputWindow">The output window.</param>
        public void RedirectOutput(IOutputWindow outputWindow)
        {
            _outputWindow = outputWindow;
        }

        private static string GetGenerateAppArguments(ExtAppInfo config)
        {
            if (config == null)
            {
                throw new ArgumentNullException("config");
            }
            config.Validate();

            var theme = "--theme-name=" + config.Theme;
            // The toolkit flag is added only for SDK major version 6 or higher with a non-empty
            // toolkit other than "universal", compared case-sensitively; for version 5, or toolkit
            // "universal", it is null and string.Format writes it as empty.
            var toolkit = (config.SdkMajorVersion >= 6 && !config.Toolkit.IsNullOrEmpty() && (!config.Toolkit.Equals("universal")))
                ? "--"+config.Toolkit 
                : null;
            // For example, SDK C:\sdk, theme "triton", toolkit "modern", project "My App" and
            // target C:\apps\a give -sdk "C:\sdk" generate app --theme-name=triton --modern MyApp
            // "C:\apps\a"; only the project name has its spaces removed, and both paths are
            // quoted.
            var arguments = string.Format("-sdk \"{0}\" generate app {1} {2} {3} \"{4}\"",
                config.SdkLocation, theme, toolkit, config.ProjectName.Replace(" ", string.Empty), config.TargetLocation);
            return arguments;
        }

        private static string GetGeneratePackageArguments(ExtPackageInfo config)
        {
            if (config == null)
            {
                throw new ArgumentNullException("config");
            }
            config.Validate();

            // The package type is the enum member name in lower case; the name is inserted
            // unquoted.
            var arguments = string.Format("generate package --type {0} --name {1}",
                config.Type.ToString().ToLower(), config.Name);
            return arguments;
        }

        private static string GetRefreshAppArguments(ExtAppInfo config)
        {
            if (config == null) 
            {
                throw new ArgumentNullException("config");
            }
            // Validation still runs even though the returned string does not use config, so a bad
            // config throws before the tool starts.
            config.Validate();
            return "app refresh";
        }

        private static string GetWatchAppArguments(bool enableInspector, bool enableFashion)
        {
            // With both flags set the result is "app watch --inspector --fashion"; with neither it
            // is plain "app watch".
            var arguments = "app watch";
            if (enableInspector) 
            {
                arguments += " --inspector";
            }
            if (enableFashion) 
            {
                arguments += " --fashion";
            }
            return arguments;
        }

        private static string GetGenerateWorkspaceArguments(ExtWorkspaceInfo config)
        {
            if(config == null)
            {
                throw new ArgumentNullException("config");
            }
            config.Validate();
            // The trailing space separates the SDK option from "generate"; when AddSdkToWorkspace
            // is false the null formats as empty and the string starts with "generate workspace".
            var sdkArgument = config.AddSdkToWorkspace ? string.Format("-sdk \"{0}\" ", config.SdkLocation) : null;
            var arguments = string.Format("{0}generate workspace \"{1}\"",
                sdkArgument, config.TargetLocation);
            return arguments;
        }

        private static string GetBuildAppArguments(BuildType buildType)
        {
            // The build type is rendered as its enum member name in lower case after "app build".
            return "app build " + buildType.ToString().ToLower();
        }

        private void Run(string cmdLocation, string arguments, string workingDirectory = null)
        {
            var process = StartCmdProcess(cmdLocation, arguments, workingDirectory);
            // Blocks the calling thread until the tool exits; the exit code is not inspected.
            process.WaitForExit();
        }

        /// <summary>
        /// RunAsync is not an async method, which is what lets it expose the process through an out
        /// parameter alongside the task.
        /// </summary>
        private Task RunAsync(string cmdLocation, string arguments, string workingDirectory, out IProcess process)
        {
            // The source is completed only from the Exited handler, so the task never faults; an
            // exception from Start is thrown synchronously by this call instead.
            var source = new TaskCompletionSource<int>();
            process = StartCmdProcess(cmdLocation, arguments, workingDirectory, source);
            return source.Task;
        }

        [TraceEnterAndExit]
        private IProcess StartCmdProcess(string cmdLocation, string arguments, string workingDirectory, TaskCompletionSource<int> source = null)
        {
            // The pane is activated before the process exists, so it is visible before any output
            // arrives.
            _outputWindow.Activate(_outputPane);
            var executablePath = Path.Combine(cmdLocation, "lannera.exe");
            var process = workingDirectory == null
                ? _processFactory.CreateProcess(executablePath, arguments)
                : _processFactory.CreateProcess(executablePath, arguments, workingDirectory);

            // The handler is attached before Start and asynchronous reading begins after it, so no
            // output line is missed.
            process.OutputDataReceived += OutputDataReceivedHandler;
            process.Exited += (sender, eventArgs) =>
            {
                if (source != null)
                {
                    // TrySetResult rather than SetResult, so a second Exited notification cannot
                    // throw on an already completed source.
                    source.TrySetResult(process.GetExitCode());
                }
            };

            process.Start();
            process.BeginOutputReadLine();
            // The echoed command line is written after Start, so it can interleave with the first
            // lines the tool prints.
            WriteToOutput(string.Concat("lannera ", arguments));
            return process;
        }

        private void OutputDataReceivedHandler(object sender, DataReceivedEventArgs eventArgs)
        {
            // Data is passed through unchanged, including the null that signals the end of the
            // redirected stream.
            WriteToOutput(eventArgs.Data);
        }

        private void WriteToOutput(string data)
        {
            _outputWindow.WriteLine(data, _outputPane);
            _logger.Info(data);
        }

        private bool EnsureCmdLocation()
        {
            var cmdLocation = _keyValueStore.GetValue<string>("CmdLocation");
            // Short-circuits: the form is shown only when the store holds no tool folder, and its
            // result then decides whether the command proceeds.
            return !StringUtils.IsNullOrEmpty(cmdLocation) || _cmdLocationView.ShowForm();
        }
    }
}
