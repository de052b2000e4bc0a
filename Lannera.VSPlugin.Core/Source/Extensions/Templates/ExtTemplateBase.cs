/*
 * Runs one generation command against a project as a fixed sequence. First the arguments are
 * validated and stored, the file monitor suspended, defaults saved and a delayed status shown.
 * Then the subclass command runs and the finish step marks and saves the project, adds files,
 * restarts the parser and re-enables the monitor. Subclasses supply the command, the status text
 * and optionally other steps. On any failure in the guarded part, the status is reset and the
 * monitor re-enabled before the exception is rethrown.
 */
using System;
using System.Threading.Tasks;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Extensions.Templates;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Core.Source.Utils;

namespace Lannera.VSPlugin.Core.Source.Extensions.Templates
{
    public abstract class ExtTemplateBase
    {
        protected readonly ILanneraCommand _lanneraCommand;
        protected readonly IParserService _parserService;
        protected readonly IStatusBar _statusBar;
        protected readonly IFileManager _fileManager;
        protected readonly IFileMonitor _fileMonitor;
        protected readonly IKeyValueStore _keyValueStore;

        /// <summary>
        /// Per-run state written by CheckAndStoreArguments on every start and read by all later
        /// steps; subclasses cast _config to their own info type.
        /// </summary>
        protected ExtInfoBase _config;
        protected IProject _project;
        protected IProjectItem _projectItem;
        /// <summary>
        /// Set when the started status is scheduled and cleared by ShowStatusReady; the delayed
        /// status callback reads it.
        /// </summary>
        protected bool _generating;

        protected abstract string StatusBarMessage { get; }

        protected abstract void ExecuteLanneraCommand();
        protected abstract Task ExecuteLanneraCommandAsync();

        protected ExtTemplateBase(ILanneraCommand lanneraCommand, IParserService parserService, IStatusBar statusBar, IFileManager fileManager, IFileMonitor fileMonitor, IKeyValueStore keyValueStore)
        {
            if (lanneraCommand == null) { throw new ArgumentNullException("lanneraCommand"); }
            if (parserService == null) { throw new ArgumentNullException("parserService"); }
            if (statusBar == null) { throw new ArgumentNullException("statusBar"); }
            if (fileManager == null) { throw new ArgumentNullException("fileManager"); }
            if (fileMonitor == null) { throw new ArgumentNullException("fileMonitor"); }
            if (keyValueStore == null) { throw new ArgumentNullException("keyValueStore"); }

            _lanneraCommand = lanneraCommand;
            _parserService = parserService;
            _statusBar = statusBar;
            _fileManager = fileManager;
            _fileMonitor = fileMonitor;
            _keyValueStore = keyValueStore;
        }

        public virtual void Start(ExtInfoBase config, IProject project)
        {
            // The synchronous path has no triggering item, so _projectItem is stored as null.
            CheckAndStoreArguments(config, project, null);
            BeforeGenerationStarted();
            // Argument checks run before this try, so a null or invalid config throws before the
            // monitor is suspended. The catch also covers exceptions from OnGenerationFinished.
            try
            {
                ExecuteLanneraCommand();
                OnGenerationFinished();
            }
            catch
            {
                ShowStatusReady();
                _fileMonitor.Enable();
                throw;
            }
        }

        public virtual async Task StartAsync(ExtInfoBase config, IProjectItem projectItem, Action finishCallback)
        {
            // Here the argument checks are inside the try, so even a validation failure resets the
            // status and re-enables the monitor.
            try
            {
                // The target project is taken from the item that triggered generation.
                IProject project = projectItem.ContainingProject;
                CheckAndStoreArguments(config, project, projectItem);
                BeforeGenerationStarted();
                await ExecuteLanneraCommandAsync();
                OnGenerationFinished();
            }
            catch
            {
                ShowStatusReady();
                _fileMonitor.Enable();
                throw;
            }
            finally
            {
                // Runs after both success and failure, before any exception reaches the caller.
                if (finishCallback != null)
                {
                    finishCallback();
                }
            }
        }

        /// <summary>
        /// The project is saved before files are added, and the parser restarts only after the
        /// files are in. The monitor stays suspended until all of this is done.
        /// </summary>
        protected virtual void OnGenerationFinished()
        {
            ShowStatusReady();
            _project.IsLanneraNature = true;
            _project.Save();
            AddFilesToProject();
            _parserService.RestartParser(_config.SolutionLocation);
            _fileMonitor.Enable();
        }

        protected virtual void AddFilesToProject()
        {
            _project.AddFromDirectory(_config.TargetLocation);
        }

        protected virtual void StoreDefaultLocations()
        {
            _keyValueStore.SetValue("CmdLocation", _config.CmdLocation);
        }

        private void CheckAndStoreArguments(ExtInfoBase config, IProject project, IProjectItem projectItem)
        {
            if (config == null) { throw new ArgumentNullException("config"); }
            if (project == null) { throw new ArgumentNullException("project"); }

            // Validation runs before any field is overwritten, so a rejected config leaves the
            // previous run's state in place.
            config.Validate();

            _config = config;
            _project = project;
            _projectItem = projectItem;
        }

        /// <summary>
        /// The monitor is suspended before anything else, including storing defaults.
        /// </summary>
        private void BeforeGenerationStarted()
        {
            _fileMonitor.Suspend();
            StoreDefaultLocations();
            ShowStatusGenerationStarted();
        }

        private void ShowStatusReady()
        {
            _generating = false;
            _statusBar.Text = Texts.Ready;
            _statusBar.HideAnimation();
        }

        private void ShowStatusGenerationStarted()
        {
            _generating = true;
            // The message and animation are scheduled one second later instead of shown at once.
            // Runs shorter than that only ever show Ready.
            MiscUtils.RunWithDelay(
                1000,
                () =>
                {
                    // a generation that ended within the delay has already shown that it is ready
                    if (!_generating) return;
                    _statusBar.Text = StatusBarMessage;
                    _statusBar.ShowAnimation(AnimationType.General);
                });
        }
    }
}
