/*
 * Runs after Visual Studio adds a template item: it works out where the new app should go, asks
 * the user for settings in a modal form, then hands generation to an injected template that runs
 * asynchronously while a modal progress window is shown. RunStarted must run first, because it
 * creates the info object that ProjectItemFinishedGenerating fills in. If the target check fails
 * or the form is cancelled, the added item is deleted before the wizard aborts.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using EnvDTE;
using Microsoft.VisualStudio.TemplateWizard;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Extensions.Templates;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Wizards.Source.Adapters;
using Lannera.VSPlugin.Wizards.Source.UI;

namespace Lannera.VSPlugin.Wizards.Source
{
    public class ExtAppItemWizard : IWizard
    {
        /// <summary>
        /// Shared state between the two wizard callbacks; replaced by whatever the form returns.
        /// </summary>
        private ExtAppInfo _extAppInfo;

        [Inject]
        private IKeyValueStore _keyValueStore { get; set; }

        [Inject]
        private IExtAppItemTemplate _template { get; set; }

        public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams)
        {
            _extAppInfo = new ExtAppInfo
            {
                SolutionLocation = replacementsDictionary["$solutiondirectory$"],
                ProjectName = replacementsDictionary["$safeitemname$"],
            };
        }

        public void ProjectItemFinishedGenerating(ProjectItem projectItem)
        {
            Project project = projectItem.ContainingProject;
            _extAppInfo.ProjectLocation = Path.GetDirectoryName(project.FullName);
            // The target is a folder named after the item beside the added file, e.g. item Foo
            // added in C:\P\Views gives C:\P\Views\Foo.
            _extAppInfo.TargetLocation = Path.Combine(Path.GetDirectoryName(projectItem.Properties.Item("FullPath").Value as string), _extAppInfo.ProjectName);


            try
            {
                // Only the target is checked here, so a bad location is rejected before the form
                // opens; the full check follows the form.
                _extAppInfo.Validate("TargetLocation");
            }
            catch
            {
                projectItem.Delete();
                throw;
            }

            var wizardForm = new AppWizardForm(_extAppInfo.TargetLocation);
            bool? dialogResult = wizardForm.ShowModal();
            if (dialogResult != true)
            {
                projectItem.Delete();
                // WizardBackoutException makes Visual Studio back out of the wizard.
                throw new WizardBackoutException(Errors.ProjectGenerationCancelled);
            }

            _extAppInfo = wizardForm.ViewModel.GetFormData(_extAppInfo);
            _extAppInfo.Validate();

            var progressForm = new AppWizardProgress(Texts.GeneratingLanneraApp)
            {
                Owner = Application.Current.MainWindow,
            };

            // The completion callback closes the progress window, which is what ends the blocking
            // ShowModal below.
            _template.StartAsync(_extAppInfo, new ProjectItemAdapter(projectItem), () => {
                progressForm.Close();
            });

            progressForm.ShowModal();
        }

        public void BeforeOpeningFile(ProjectItem projectItem)
        {
        }

        public void ProjectFinishedGenerating(Project project)
        {
        }
        
        public bool ShouldAddProjectItem(string filePath)
        {
            // Every file in the template is added.
            return true;
        }

        public void RunFinished()
        {
        }
    }
}
