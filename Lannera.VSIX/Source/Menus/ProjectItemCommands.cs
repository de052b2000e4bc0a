/*
 * Adds a context-menu command that creates a Sass file for a selected view file, adds that file to
 * the project and opens it in the code editor. The status callback runs before the menu is shown.
 * It hides the command, checks that exactly one project item is selected, stores that item's
 * project and path in fields, and shows the command only for a valid view path. The click callback
 * then reuses those stored fields, so it depends on the status callback having run for the current
 * selection.
 */
using System;
using System.ComponentModel.DataAnnotations;
using EnvDTE;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Lannera.VSIX.Source.Utils;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Source.Utils;
using Lannera.VSPlugin.Core.Source.Validation;
using Lannera.VSPlugin.Wizards.Source.Adapters;
using IProject = Lannera.VSPlugin.Core.Contracts.VisualStudio.IProject;
using ProjectItem = EnvDTE.ProjectItem;
using _Solution = EnvDTE._Solution;
using Task = System.Threading.Tasks.Task;

namespace Lannera.VSIX.Source.Menus
{
    [LogExceptions]
    internal sealed class ProjectItemCommands: MenuCommandBase
    {
        [Inject]
        private IExtService _extService { get; set; }
        [Inject]
        private ISolution _solution { get; set; }

        /// <summary>
        /// Together with CommandSet, this ID identifies the menu command.
        /// </summary>
        public const int CreateSassCommandId = 0x0100;
        public static readonly Guid CommandSet = new Guid("6CE93143-84AA-4BB5-AC03-E1909DC9F2D3");
        /// <summary>
        /// Written by CreateSassStatusCallback and read by CreateSassCallback; holds the last
        /// selection that was queried.
        /// </summary>
        private string _itemFullPath;
        private IProject _project;


        
        /// <summary>
        /// The constructor is private, so Initialize is the only way an instance is created.
        /// </summary>
        private ProjectItemCommands(Package package) :base(package, CommandSet)
        {
  
            InitializeCommand(CreateSassCommandId, CreateSassCallback, CreateSassStatusCallback);
        }

     
        public static void Initialize(Package package)
        {
            Instance = new ProjectItemCommands(package);             
        }
        /// <summary>
        /// This function is the callback used to execute a command when the a menu item is clicked.
        /// </summary>
        [CheckLicense]
        [MixpanelEvent("Create Sass")]
        private void CreateSassCallback(object sender, EventArgs e)
        {
            // Uses the path stored by the last status check; the returned file name is then added
            // to the project, looked up and opened.
            var fileName = _extService.CreateSassFileForView(_itemFullPath);
            _project.AddFromFile(fileName);

            var item = VSIXPackage.Dte.Solution.FindProjectItem(fileName);
            Window window = item.Open(EnvDTE.Constants.vsViewKindCode);
            window.Activate();
        }

        [LogExceptionsAndContinue]
        private void CreateSassStatusCallback(object sender, EventArgs e)
        {
            var command = sender as OleMenuCommand;
            if (null != command)
            {
                // Starts out hidden, so every early exit below leaves the command invisible.
                command.Visible = false;

                if (VsixUtils.IsSingleProjectItemSelection(out var hierarchy, out var itemID))
                {
                    // The project is stored even if the path check below later fails.
                    _project = VsixUtils.GetDteProject(hierarchy).Adapt();

                    ((IVsProject)hierarchy).GetMkDocument(itemID, out _itemFullPath);
                    // Shown only when all three hold: the project was resolved, the path is
                    // non-empty and the validator accepts it.
                    if (null != _project && !StringUtils.IsNullOrEmpty(_itemFullPath) &&
                        new ViewFullNameValidator().IsValid(_itemFullPath))
                    {
                        command.Visible = true;
                    }                      
                 
                }
            }
        }
    }
}
