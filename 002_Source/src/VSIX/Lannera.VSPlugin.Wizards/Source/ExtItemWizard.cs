using EnvDTE;
using Microsoft.VisualStudio.TemplateWizard;
using Lannera.VSPlugin.Core.Infrastructure;
using Lannera.VSPlugin.Core.Source.Utils;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Lannera.VSIX.UI;
using Lannera.VSPlugin.Wizards.Source.Adapters;
using Lannera.VSPlugin.Wizards.Source.Utils;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Core.Source.Services;
using Process = System.Diagnostics.Process;

namespace Lannera.VSPlugin.Wizards.Source
{
    [Log]
    class ExtItemWizard : IWizard
    {
        private IParserClient _ternClient;
        private ILoggerProvider _loggerProvider;
        private IExtService _extService;
        private string _itemType;

        [Log]
        public void BeforeOpeningFile(ProjectItem projectItem)
        {
        }

        [Log]
        public void ProjectFinishedGenerating(Project project)
        {
        }

        [Log]
        public void RunFinished()
        {
        }

        [Log]
        public bool ShouldAddProjectItem(string filePath)
        {
            return true;
        }

        [Log]
        public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams)
        {
            if (customParams.Length > 0)
            {
                _itemType = GetItemType(customParams);
            }
        }

        [Log]
        public void ProjectItemFinishedGenerating(ProjectItem projectItem)
        {
            var item = projectItem.Adapt();
            var mixpanel = _loggerProvider.GetLogger("Mixpanel");
            mixpanel.Info($"New {_itemType}");

            // Fix namespace of the created file.
            WizardUtils.FixAppNamespaceInProjectItem(projectItem, _ternClient);

            if (_itemType != "View")
                return;

            var result = new VSThemedMessageDialog(Texts.CreateSassForView, true).ShowDialog();
            if(!result.GetValueOrDefault() || ! result.HasValue)
                return;

            var sassFile = _extService.CreateSassFileForView(item.FullName);
            item.ContainingProject.AddFromFile(sassFile);
            WizardUtils.OpenFileInEditorWindow(sassFile);
        }

        [Log]
        private static string GetItemType(object[] customParams)
        {
            if (customParams == null || customParams.Length == 0)
                return null;

            var mainPath = customParams[0].ToString();
            if (mainPath.IsNullOrEmpty())
                return null;

            var paths = mainPath.Split(new [] {@"\"}, StringSplitOptions.RemoveEmptyEntries);
            if (paths.Length == 0)
                return null;

            var items = paths.Last().Split(new [] {"."}, StringSplitOptions.RemoveEmptyEntries);

            return items.First();
        }
    }
}
