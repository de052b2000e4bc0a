/*
 * Web-site app template that replaces the whole finishing step. It never adds generated files to
 * the project. Instead, after saving and restarting the parser, it builds a publishing profile
 * from the project. The file monitor is re-enabled last.
 */
using Lannera.VSPlugin.Core.Contracts.Extensions.Templates;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Resources;

namespace Lannera.VSPlugin.Core.Source.Extensions.Templates
{
    public class ExtAppWebSiteTemplate : ExtAppTemplateBase, IExtAppProjectTemplate
    {
        protected readonly IPublishingProfileBuilder _publishingProfileBuilder;

        public ExtAppWebSiteTemplate(ILanneraCommand lanneraCommand, IParserService parserService, IStatusBar statusBar, IFileManager fileManager, IFileMonitor fileMonitor, IKeyValueStore keyValueStore, IExtService extService, IPublishingProfileBuilder publishingProfileBuilder)
            : base(lanneraCommand, parserService, statusBar, fileManager, fileMonitor, keyValueStore, extService)
        {
            _publishingProfileBuilder = publishingProfileBuilder;
        }

        /// <summary>
        /// Does not call the base finish, so AddFilesToProject is skipped. If BuildProfile throws,
        /// the base catch still resets the status and re-enables the monitor.
        /// </summary>
        protected override void OnGenerationFinished()
        {
            ShowStatusReady();
            _project.IsLanneraNature = true;
            _project.Save();
            _parserService.RestartParser(_config.SolutionLocation);
            _publishingProfileBuilder.BuildProfile(_project);
            _fileMonitor.Enable();
        }

        /// <summary>
        /// The base version is private, so it is repeated here. Clearing _generating stops the
        /// delayed started message from appearing after the run.
        /// </summary>
        private void ShowStatusReady()
        {
            _generating = false;
            _statusBar.Text = Texts.Ready;
            _statusBar.HideAnimation();
        }
    }
}
