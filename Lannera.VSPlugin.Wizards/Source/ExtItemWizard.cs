/*
 * Drives an item template wizard. RunStarted reads the item type from the first custom parameter,
 * and ProjectItemFinishedGenerating uses that stored type once the item exists. For each generated
 * item it logs the type to the "Mixpanel" logger and rewrites the app namespace in the new file.
 * For a View it then offers to create a Sass file, adds that file to the project and opens it. The
 * other IWizard callbacks do nothing.
 */
using EnvDTE;
using Microsoft.VisualStudio.TemplateWizard;
using Lannera.VSPlugin.Core.Source.Infrastructure;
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
using Lannera.VSPlugin.Core.Source.Aspects;
using Process = System.Diagnostics.Process;

namespace Lannera.VSPlugin.Wizards.Source
{
    [TraceEnterAndExit]
    class ExtItemWizard : IWizard
    {
        [Inject]
        private IParserClient _ternClient { get; set; }
        [Inject]
        private ILoggerProvider _loggerProvider { get; set; }
        [Inject]
        private IExtService _extService { get; set; }
        /// <summary>
        /// Set in RunStarted and read later in ProjectItemFinishedGenerating, so RunStarted must
        /// come first. It stays null when no custom parameters arrive.
        /// </summary>
        private string _itemType;

        [TraceEnterAndExit]
        public void BeforeOpeningFile(ProjectItem projectItem)
        {
        }

        [TraceEnterAndExit]
        public void ProjectFinishedGenerating(Project project)
        {
        }

        [TraceEnterAndExit]
        public void RunFinished()
        {
        }

        [TraceEnterAndExit]
        public bool ShouldAddProjectItem(string filePath)
        {
            // Every file in the template is added.
            return true;
        }

        [TraceEnterAndExit]
        public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams)
        {
            if (customParams.Length > 0)
            {
                _itemType = GetItemType(customParams);
            }
        }

        [TraceEnterAndExit]
        public void ProjectItemFinishedGenerating(ProjectItem projectItem)
        {
            var item = projectItem.Adapt();
            var mixpanel = _loggerProvider.GetLogger("Mixpanel");
            mixpanel.Info($"New {_itemType}");

            // Fix namespace of the created file.
            WizardUtils.FixAppNamespaceInProjectItem(projectItem, _ternClient);

            // A null item type left by RunStarted also takes this early return.
            if (_itemType != "View")
                return;

            // The dialog shows Yes/No buttons. Closing it any way other than Yes leaves the result
            // false or null, and no Sass file is made.
            var result = new VSThemedMessageDialog(Texts.CreateSassForView, true).ShowDialog();
            if (result != true)
                return;

            // The Sass file path is derived from the view's full path, and the file is added to
            // the same project that holds the view.
            var sassFile = _extService.CreateSassFileForView(item.FullName);
            item.ContainingProject.AddFromFile(sassFile);
            WizardUtils.OpenFileInEditorWindow(sassFile);
        }

        [TraceEnterAndExit]
        private static string GetItemType(object[] customParams)
        {
            if (customParams == null || customParams.Length == 0)
                return null;

            var mainPath = customParams[0].ToString();
            if (mainPath.IsNullOrEmpty())
                return null;

            // Example: "C:\Templates\View.vstemplate" splits on backslashes, the last segment is
            // "View.vstemplate", and splitting that on dots gives "View" as the first entry.
            var paths = mainPath.Split(new [] {@"\"}, StringSplitOptions.RemoveEmptyEntries);
            if (paths.Length == 0)
                return null;

            var items = paths.Last().Split(new [] {"."}, StringSplitOptions.RemoveEmptyEntries);

            return items.First();
        }
    }
}
