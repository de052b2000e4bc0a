using Lannera.VSPlugin.Core.Contracts.Extensions.Templates;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;

namespace Lannera.VSPlugin.Core.Source.Extensions.Templates
{
    public class ExtAppProjectTemplate : ExtAppTemplateBase, IExtAppProjectTemplate
    {
        public ExtAppProjectTemplate(
            ILanneraCommand lanneraCommand,
            IParserService parserService,
            IStatusBar statusBar,
            IFileManager fileManager,
            IFileMonitor fileMonitor,
            IKeyValueStore keyValueStore,
            IExtService extService)
            : base(lanneraCommand, parserService, statusBar, fileManager, fileMonitor, keyValueStore, extService)
        {

        }

        protected override void OnGenerationFinished()
        {
            _project.SetStartPage("Lannera/");
            base.OnGenerationFinished();
        }
    }
}
