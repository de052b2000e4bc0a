namespace Lannera.VSPlugin.Wizards.Source.Utils
{
    using System;
    using Core.Annotations;
    using Core.Contracts.Services;
    using EnvDTE;
    using EnvDTE80;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Constants = EnvDTE.Constants;
    using Microsoft.VisualStudio;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Runtime.InteropServices;

    public static class WizardUtils
    {
        /// <summary>
        /// Gets path description for item selected in Visual Studio Solution Explorer.
        /// </summary>
        /// <returns>
        /// Path description for selected item. Can be path to a solution item, path to a project item or path to a project.
        /// Can be null if no item is selected.
        /// </returns>
        public static string GetSelectedSolnExplorerItemPath()
        {
            var itemId = default(IntPtr);
            object selectedItemObj = null;

            var monitorSelection =
                (IVsMonitorSelection)Package.GetGlobalService(typeof(SVsShellMonitorSelection));

            IVsMultiItemSelect ppMIS;
            uint pitemId;
            IntPtr ppHier;
            monitorSelection.GetCurrentSelection(out itemId, out pitemId, out ppMIS, out ppHier);
            var selectedItem = itemId == IntPtr.Zero ? null : Marshal.GetTypedObjectForIUnknown(itemId, typeof(IVsHierarchy)) as IVsHierarchy;
            if (itemId != IntPtr.Zero) Marshal.Release(itemId);
            if (ppHier != IntPtr.Zero) Marshal.Release(ppHier);
            if (selectedItem != null)
            {
                ErrorHandler.ThrowOnFailure(selectedItem.GetProperty(pitemId, (int)__VSHPROPID.VSHPROPID_ExtObject,
                    out selectedItemObj));
            }

            try
            {
                var projectItem = selectedItemObj as ProjectItem;
                return projectItem.Properties.Item("FullPath").Value as string;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Fixes Ext.app('%$appnamespace$', in specified projectItem.
        /// </summary>
        /// <param name="projectItem">ProjectItem to fix.</param>
        /// <param name="ternClient">Tern client</param>
        public static void FixAppNamespaceInProjectItem(ProjectItem projectItem, IParserClient ternClient)
        {
            if (!projectItem.IsOpen[Constants.vsViewKindAny])
            {
                var window = projectItem.Open(Constants.vsViewKindCode);
                window.Document.Activate();
            }

            var fullPath = (string)projectItem.Properties.Item("FullPath").Value;

            string appNamespace;
            try
            {
                appNamespace = ternClient.GetNamespace(Path.GetDirectoryName(fullPath));
            }
            catch(Exception)
            {
                appNamespace = "";
            }


            var fileBasename = Regex.Replace(Path.GetFileNameWithoutExtension(fullPath), @"\s+", "");
            appNamespace += (string.IsNullOrEmpty(appNamespace) ? "" : ".") + fileBasename;
            var selection = projectItem.Document.Selection as TextSelection;

            if (selection != null)
            {
                selection.SelectAll();
                var docText = selection.Text;
                selection.Delete();
                docText = docText.Replace("$appnamespace$", appNamespace);
                selection.Insert(docText);
            }

            projectItem.Save();
        }

        /// <summary>
        /// Cleans partially created project in filesystem.
        /// </summary>
        /// <param name="projectPath">Absolute path of project to clean</param>
        /// <param name="solutionPath">Absolute path of solution to clean</param>
        public static void CleanCancelledProject(string projectPath, string solutionPath)
        {
            // delete project dir
            if(projectPath == null)
            {
                throw new ArgumentNullException("projectPath");
            }

            if(solutionPath == null)
            {
                throw new ArgumentNullException("solutionPath");
            }

            if(Directory.Exists(projectPath))
            {
                Directory.Delete(projectPath, true);
            }

            // check if solution direcory is empty and delete if it so
            if (Directory.Exists(solutionPath) &&  Directory.GetFileSystemEntries(solutionPath).Length == 0)
            {
                Directory.Delete(solutionPath);
            }
        }

        public static void OpenFileInEditorWindow([NotNull]string fileName)
        {
            if (fileName == null) throw new ArgumentNullException("fileName");

            var dte = Package.GetGlobalService(typeof(DTE)) as DTE2;

            if (dte == null)
            {
                return;
            }

            var item = dte.Solution.FindProjectItem(fileName);
            var window = item.Open(Constants.vsViewKindCode);
            window.Activate();
        }
    }
}
