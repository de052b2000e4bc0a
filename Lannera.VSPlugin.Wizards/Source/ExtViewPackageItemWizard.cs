namespace Lannera.VSPlugin.Wizards.Source
{
    using System;
    using System.Collections.Generic;
    using Core.Contracts.Services;
    using Core.Source.Extensions.Templates;
    using Core.Source.Utils;
    using EnvDTE;
    using Microsoft.VisualStudio.TemplateWizard;
    using Adapters;
    using Utils;
    using Core.Resources;
    using UI;
    using Core.Source.Aspects;
    using Aspects;

    public class ExtViewPackageItemWizard : IWizard
    {
        [Inject]
        private IParserClient _parserClient { get; set; }
        private ViewPackage _viewPackage;

        [LogExceptions]
        public ExtViewPackageItemWizard()
        {
        }

        /// <summary>
        /// Called by TemplaceWizard engine when the wizard is started
        /// </summary>
        /// <param name="automationObject">Automation Object.</param>
        /// <param name="replacementsDictionary">List of parameter replacements.</param>
        /// <param name="runKind">Indicates the type of wizard that is being run.</param>
        /// <param name="customParams">Array of additional parameters that were set in the Run Wizards dialog.</param>
        [CheckLicense]
        [CheckExtensionEnabled]
        [LogExceptions]
        public void RunStarted(
            object automationObject,
            Dictionary<string, string> replacementsDictionary,
            WizardRunKind runKind,
            object[] customParams)
        {
            _viewPackage = new ViewPackage
            {
                FullName = replacementsDictionary["$safeitemname$"].Trim(),
                DestinationPath = WizardUtils.GetSelectedSolnExplorerItemPath()
            };
            _viewPackage.Validate();

            var form = new ViewPackageForm();
            var shouldCreate = form.ShowModal();
            if (shouldCreate != true)
            {
                throw new WizardBackoutException(Errors.ViewPackageCreationCancelled);
            }

            _viewPackage = form.GetFormData(_viewPackage);
            replacementsDictionary["$packagename$"] = _viewPackage.Name;
            replacementsDictionary["$camelcasepackagename$"] = _viewPackage.Name.ToCamelcase();
            replacementsDictionary["$safeitemnamelower$"] = replacementsDictionary["$safeitemname$"].ToLower();
            replacementsDictionary["$itempath$"] = _viewPackage.Path;
        }

        /// <summary>
        /// Called by TemplaceWizard engine when a project file is about to be added to a project
        /// </summary>
        /// <param name="filePath">Fullpath of the file that is about to be added to a project</param>
        /// <returns>True if the file should be added otherwise false.</returns>
        [LogExceptions]
        public bool ShouldAddProjectItem(string filePath)
        {
            return _viewPackage.ShouldAddProjectItem(filePath);
        }

        /// <summary>
        /// Called by TemplaceWizard engine when a project file has been added.
        /// Called for each file added even if file is a child of original ProjectItem being added.
        /// This is potentially problematic but won't address it now.
        /// </summary>
        /// <param name="projectItem">The project item associated with recently added file.</param>
        [LogExceptions]
        public void ProjectItemFinishedGenerating(ProjectItem projectItem)
        {
            WizardUtils.FixAppNamespaceInProjectItem(projectItem, _parserClient);
            _viewPackage.ProjectItemFinishedGenerating(projectItem.Adapt());
        }

        /// <summary>
        /// Called by TemplaceWizard engine when a project has been completely created.
        /// </summary>
        /// <param name="project">The project item associated with recently added file.</param>
        [LogExceptions]
        public void ProjectFinishedGenerating(Project project)
        {
        }

        /// <summary>
        /// Called by TemplaceWizard engine before a project item is open.
        /// </summary>
        /// <param name="projectItem">The project item to be opened.</param>
        [LogExceptions]
        public void BeforeOpeningFile(ProjectItem projectItem)
        {
        }

        /// <summary>
        /// Called by TemplaceWizard engine when the wizard has completed all tasks.
        /// </summary>
        [LogExceptions]
        public void RunFinished()
        {
            _viewPackage.RunFinished();
            
            if(_viewPackage.SassFullName != null)
            {
                WizardUtils.OpenFileInEditorWindow(_viewPackage.SassFullName);
            }
        }
    }
}
