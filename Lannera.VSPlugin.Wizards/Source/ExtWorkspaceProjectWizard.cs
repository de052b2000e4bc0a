// ReSharper disable once RedundantUsingDirective

using System.Collections.Generic;

using EnvDTE;

using Microsoft.VisualStudio.TemplateWizard;

using PostSharp.Aspects;

using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Extensions.Templates;
using Lannera.VSPlugin.Core.Source.Extensions.Templates;
using Lannera.VSPlugin.Wizards.Source.Adapters;
using Lannera.VSPlugin.Wizards.Source.UI;
using Lannera.VSPlugin.Wizards.Source.Utils;
using System.IO;

namespace Lannera.VSPlugin.Wizards.Source
{
    [LogExceptions]
    public class ExtWorkspaceProjectWizard: IWizard
    {
        /// <summary>
        /// Built and validated in RunStarted, then passed to the template in
        /// ProjectFinishedGenerating.
        /// </summary>
        private ExtWorkspaceInfo _extWorkspaceInfo;
        public  void RunStarted( object                       automationObject,
                                 Dictionary<string, string>   replacementsDictionary,
                                 WizardRunKind                runKind,
                                 object[]                     customParams )
        {
            // Both paths are read before the dialog so the cancel branch can use them for cleanup.
            string destinationDirectory = replacementsDictionary["$destinationdirectory$"];
            string solutionDirectory = replacementsDictionary["$solutiondirectory$"];

            var workspaceWizardForm = new WorkspaceWizardForm();

            // A cancelled dialog first removes what the project run has already created, then
            // throws WizardBackoutException to back out the run.
            if (workspaceWizardForm.ShowModal() != true)
            {
                WizardUtils.CleanCancelledProject(destinationDirectory, solutionDirectory);

                throw new WizardBackoutException();
            }
            // SDK and command locations come from the dialog, and the paths come from the
            // template's replacements. TargetLocation is a Lannera subfolder of the destination,
            // e.g. C:\Src\MyProj gives C:\Src\MyProj\Lannera.
            _extWorkspaceInfo = new ExtWorkspaceInfo
                                {
                                    AddSdkToWorkspace = workspaceWizardForm.ViewModel.AddSdkToWorkspace,
                                    SdkLocation = workspaceWizardForm.ViewModel.SdkLocation,
                                    CmdLocation = workspaceWizardForm.ViewModel.CmdLocation,
                                    ProjectName = replacementsDictionary["$projectname$"],
                                    TargetLocation = Path.Combine(destinationDirectory, "Lannera"),
                                    ProjectLocation = destinationDirectory,
                                    SolutionLocation = solutionDirectory
                                };

            // Validation runs here, so invalid settings throw before any project is generated.
            _extWorkspaceInfo.Validate();
        }

        /// <summary>
        /// Never assigned in this class. It depends on the Inject attribute being set before
        /// ProjectFinishedGenerating.
        /// </summary>
        [Inject]
        private IExtWorkspaceProjectTemplate _template { get; set; }

        public void ProjectFinishedGenerating( Project project )
        {
            // Unlike the item wizard, this calls the synchronous Start and shows no progress
            // window. The EnvDTE project is wrapped in a ProjectAdapter before being handed over.
            _template.Start(_extWorkspaceInfo,
                            new ProjectAdapter(project));
        }

        /// <summary>
        /// No template file is filtered out.
        /// </summary>
        public bool ShouldAddProjectItem( string filePath )
        {
            return true;
        }

        public void BeforeOpeningFile( ProjectItem projectItem )
        {
        }

        public void ProjectItemFinishedGenerating( ProjectItem projectItem )
        {
        }

        public void RunFinished()
        {
        }
    }
}
