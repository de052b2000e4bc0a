using System;
using System.IO;
using System.Collections.Generic;
using EnvDTE;
using EnvDTE80;
using Ookii.Dialogs.Wpf;
using Microsoft.VisualStudio.TemplateWizard;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Source.Utils;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Wizards.Source.UI;
using Lannera.VSPlugin.Wizards.Source.Adapters;
using Lannera.VSPlugin.Core.Contracts.Extensions.Templates;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using System.Runtime.CompilerServices;
using Lannera.VSPlugin.Core.Source.Aspects;

namespace Lannera.VSPlugin.Wizards.Source
{
    /// <summary>
    /// Template wizard that runs when the item is added: RunStarted records the item name and
    /// solution folder, and ProjectItemFinishedGenerating fills in locations, checks them, asks for
    /// package options, then starts package generation.
    /// </summary>
    internal class ExtPackageWizard : IWizard
    {
        [Inject]
        IKeyValueStore _keyValueStore { get; set; }
        [Inject]
        IExtPackageTemplate _template { get; set; }
        [Inject]
        IExtService _extService { get; set; }

        /// <summary>
        /// Shared state between the wizard callbacks. It is created in RunStarted, so
        /// ProjectItemFinishedGenerating relies on RunStarted having run first.
        /// </summary>
        ExtPackageInfo _extPackageInfo;

        public void RunStarted(object automationObject,
                               Dictionary<string, string> replacementsDictionary,
                               WizardRunKind runKind,
                               object[] customParams)
        {
            _extPackageInfo = new ExtPackageInfo();
            // The safe item name serves as both the package name and the project name. A missing
            // key throws KeyNotFoundException.
            _extPackageInfo.Name = replacementsDictionary["$safeitemname$"];
            _extPackageInfo.ProjectName = replacementsDictionary["$safeitemname$"];
            _extPackageInfo.SolutionLocation = replacementsDictionary["$solutiondirectory$"];
        }


        public void ProjectItemFinishedGenerating(ProjectItem projectItem)
        {
            // 1) Solution location      -  SolutionLocation
            // 2) Project location       -  ProjectLocation
            // 3) Target Application     -  SelectedLocation
            // 4) Target Location        -  TargetLocation

            var project = projectItem.ContainingProject;
            _extPackageInfo.ProjectLocation = Path.GetDirectoryName(project.FullName);
            // The selected location is the folder holding the generated item. If FullPath is not a
            // string, `as` yields null, and Path.GetDirectoryName(null) returns null.
            _extPackageInfo.SelectedLocation = Path.GetDirectoryName(projectItem.Properties.Item("FullPath").Value as string);
            // GetTargetLocation reads SelectedLocation, so this must come after the line above.
            _extPackageInfo.TargetLocation = GetTargetLocation();

            try
            {
                // Only these two properties are checked before the dialog. On failure the
                // generated item is removed before rethrowing, so no orphan item stays in the
                // project.
                _extPackageInfo.Validate("SelectedLocation");
                _extPackageInfo.Validate("PackagePath");
            }
            catch
            {
                projectItem.Delete();
                throw;
            }

            var packageWizard = new PackageWizardForm(_extPackageInfo.Name);
            var dialogResult = packageWizard.ShowModal();
            // ShowModal returns a nullable bool, so both false and null count as cancel.
            // WizardBackoutException makes Visual Studio back out of the template run.
            if (dialogResult != true)
            {
                projectItem.Delete();
                throw new WizardBackoutException();
            }

            _extPackageInfo.Type = packageWizard.ViewModel.PackageType;
            _extPackageInfo.CmdLocation = packageWizard.ViewModel.CmdLocation;
            // This full check runs only after the dialog has supplied Type and CmdLocation.
            _extPackageInfo.Validate();

            var progressForm = new AppWizardProgress(Texts.GeneratingPackage) { Owner = System.Windows.Application.Current.MainWindow };
            // The completion callback closes the progress form, which ends the blocking ShowModal
            // below.
            _template.StartAsync(_extPackageInfo, 
                                  new ProjectItemAdapter(projectItem),
                                  () => { progressForm.Close(); });
            progressForm.ShowModal();
        }

        /// <summary>
        /// Every file in the template is added.
        /// </summary>
        public bool ShouldAddProjectItem(string filePath)
        {
            return true;
        }

        public void RunFinished()
        {
        }

        public void BeforeOpeningFile(ProjectItem projectItem)
        {
        }

        public void ProjectFinishedGenerating(Project project)
        {
        }

        /// <summary>
        /// Prefers the workspace directory found for the selected folder and falls back to the app
        /// directory. It returns null when nothing was selected.
        /// </summary>
        string GetTargetLocation()
        {
            //workspace/... 
            //          \packages
            //          \apps
            //          \ext                

            if (_extPackageInfo.SelectedLocation.IsNullOrEmpty())
                return null;

            var location = _extService.GetWorkspaceDirectory(_extPackageInfo.SelectedLocation);
            if (location.IsNullOrEmpty())
                return _extService.GetAppDirectory(_extPackageInfo.SelectedLocation);
            return location;
        }
    }
}
