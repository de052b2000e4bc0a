// ReSharper disable once RedundantUsingDirective

using System.Collections.Generic;
using System.IO;
using System.Windows;

using EnvDTE;

using Microsoft.VisualStudio.TemplateWizard;

using PostSharp.Aspects;

using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Extensions.Templates;
using Lannera.VSPlugin.Core.Source.Extensions.Templates;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Wizards.Source.Adapters;
using Lannera.VSPlugin.Wizards.Source.UI;

namespace Lannera.VSPlugin.Wizards.Source
{
    [LogExceptions]
    public class ExtWorkspaceItemWizard: IWizard
    {
        /// <summary>
        /// Holds the workspace settings for one run. RunStarted creates it, and
        /// ProjectItemFinishedGenerating fills it in and then replaces it, so RunStarted must have
        /// run first.
        /// </summary>
        private ExtWorkspaceInfo _extWorkspaceInfo;

        public void RunStarted( object automationObject,
                                Dictionary<string,string> replacementsDictionary,
                                WizardRunKind runKind,
                                object[] customParams)
        {
            // Only the solution directory and the item's safe name are known at this point. The
            // dictionary indexer throws KeyNotFoundException if either key is absent.
            _extWorkspaceInfo = new ExtWorkspaceInfo
                                {
                                    SolutionLocation = replacementsDictionary["$solutiondirectory$"],
                                    ProjectName = replacementsDictionary["$safeitemname$"]
                                };
        }

        /// <summary>
        /// Nothing in this class assigns this property. It relies on the Inject attribute to supply
        /// a value before ProjectItemFinishedGenerating calls StartAsync.
        /// </summary>
        [Inject]
        private IExtWorkspaceItemTemplate _template { get; set; }

        public void ProjectItemFinishedGenerating(ProjectItem projectItem)
        {
            Project parentProject = projectItem.ContainingProject;
            _extWorkspaceInfo.ProjectLocation = Path.GetDirectoryName(parentProject.FullName);
            // The target is a folder named after the item, next to the generated item file. For
            // example, an item file at C:\Sol\Proj\Foo.ext with ProjectName Foo gives
            // C:\Sol\Proj\Foo.
            _extWorkspaceInfo.TargetLocation = Path.Combine( Path.GetDirectoryName( projectItem.Properties.Item("FullPath").Value as string ),
                                                            _extWorkspaceInfo.ProjectName );

            // Only TargetLocation is checked before the dialog opens. On failure the item just
            // added is deleted so it is not left in the project, and the original exception is
            // rethrown.
            try
            {
                _extWorkspaceInfo.Validate("TargetLocation");
            }
            catch
            {
                projectItem.Delete();

                throw;
            }


            var workspaceWizardForm = new WorkspaceWizardForm();

            // ShowModal returns a nullable bool, so both false and null count as a cancel.
            if (workspaceWizardForm.ShowModal() != true)
            {
                projectItem.Delete();

                throw new WizardBackoutException();
            }

            // The form's data is merged into the current info, and the returned object replaces
            // the field before the full Validate runs.
            _extWorkspaceInfo = workspaceWizardForm.ViewModel.GetFormData( _extWorkspaceInfo );

            _extWorkspaceInfo.Validate();

            var progressForm = new AppWizardProgress( Texts.GeneratingLanneraWorkspace )
                               {
                                   Owner = Application.Current.MainWindow
                               };

            // StartAsync gets a callback that closes the progress window when generation ends. The
            // modal ShowModal call below then blocks until that close happens.
            _template.StartAsync(_extWorkspaceInfo,
                                 new ProjectItemAdapter(projectItem),
                                 () => progressForm.Close());

            progressForm.ShowModal();
        }

        /// <summary>
        /// Every file in the template is accepted.
        /// </summary>
        public bool ShouldAddProjectItem(string filePath)
        {
            return true;
        }

        public void BeforeOpeningFile(ProjectItem projectItem)
        {
        }

        public void ProjectFinishedGenerating(Project project)
        {
        }

        public void RunFinished()
        {
        }
    }
}
