/*
 * Workspace generation started from a project item. Before the shared finish runs, it deletes that
 * item and saves the project.
 */
using Lannera.VSPlugin.Core.Contracts.Extensions.Templates;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;

namespace Lannera.VSPlugin.Core.Source.Extensions.Templates
{
    public class ExtWorkspaceItemTemplate : ExtWorkspaceTemplateBase, IExtWorkspaceItemTemplate
    {
        public ExtWorkspaceItemTemplate(ILanneraCommand lanneraCommand, IParserService parserService, IStatusBar statusBar, IFileManager fileManager, IFileMonitor fileMonitor, IKeyValueStore keyValueStore)
            : base(lanneraCommand, parserService, statusBar, fileManager, fileMonitor, keyValueStore)
        {

        }

        protected override void OnGenerationFinished()
        {
            // The item comes from StartAsync. It is deleted before the base finish adds the
            // workspace files and saves again.
            _projectItem.Delete();
            _project.Save();
            base.OnGenerationFinished();
        }
    }
}
