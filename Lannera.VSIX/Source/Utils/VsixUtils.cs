using System;
using System.Runtime.InteropServices;
using EnvDTE;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.ComponentModelHost;
using Microsoft.VisualStudio.Editor;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.TextManager.Interop;

namespace Lannera.VSIX.Source.Utils
{
    /// <summary>
    /// Selection, hierarchy and editor helpers over Visual Studio's services.
    /// </summary>
    public static class VsixUtils
    {
        /// <summary>
        /// Gets the item selected in Solution Explorer; true when exactly one item of a project is selected.
        /// </summary>
        public static bool IsSingleProjectItemSelection(out IVsHierarchy hierarchy, out uint itemId)
        {
            return GetHierarchy(out hierarchy, out itemId) && itemId != VSConstants.VSITEMID_ROOT;
        }

        /// <summary>
        /// Gets the hierarchy and item of the current single selection.
        /// </summary>
        public static bool GetHierarchy(out IVsHierarchy hierarchy, out uint itemId)
        {
            hierarchy = null;
            itemId = VSConstants.VSITEMID_NIL;

            var monitorSelection = ((IServiceProvider)VSIXPackage.Instance)?.GetService(typeof(SVsShellMonitorSelection)) as IVsMonitorSelection;
            if (monitorSelection == null)
            {
                return false;
            }

            IntPtr hierarchyPointer = IntPtr.Zero;
            IVsMultiItemSelect multiItemSelect;
            IntPtr selectionContainer = IntPtr.Zero;
            try
            {
                if (ErrorHandler.Failed(monitorSelection.GetCurrentSelection(out hierarchyPointer, out itemId, out multiItemSelect, out selectionContainer))
                    || hierarchyPointer == IntPtr.Zero || multiItemSelect != null || itemId == VSConstants.VSITEMID_SELECTION)
                {
                    return false;
                }

                hierarchy = Marshal.GetObjectForIUnknown(hierarchyPointer) as IVsHierarchy;
                return hierarchy != null;
            }
            finally
            {
                if (hierarchyPointer != IntPtr.Zero) Marshal.Release(hierarchyPointer);
                if (selectionContainer != IntPtr.Zero) Marshal.Release(selectionContainer);
            }
        }

        /// <summary>
        /// Gets the automation project of a hierarchy.
        /// </summary>
        public static Project GetDteProject(IVsHierarchy hierarchy)
        {
            object project;
            ErrorHandler.ThrowOnFailure(hierarchy.GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_ExtObject, out project));
            return project as Project;
        }

        /// <summary>
        /// Gets the editor buffer of an open document.
        /// </summary>
        public static ITextBuffer GetBufferAt(IServiceProvider serviceProvider, string filePath)
        {
            var documentTable = (IVsRunningDocumentTable)serviceProvider.GetService(typeof(SVsRunningDocumentTable));
            IVsHierarchy hierarchy;
            uint itemId;
            IntPtr documentData;
            uint cookie;
            ErrorHandler.ThrowOnFailure(documentTable.FindAndLockDocument((uint)_VSRDTFLAGS.RDT_NoLock, filePath, out hierarchy, out itemId, out documentData, out cookie));
            if (documentData == IntPtr.Zero)
            {
                return null;
            }

            var textBuffer = Marshal.GetObjectForIUnknown(documentData) as IVsTextBuffer;
            Marshal.Release(documentData);
            var componentModel = (IComponentModel)serviceProvider.GetService(typeof(SComponentModel));
            return textBuffer == null ? null : componentModel.GetService<IVsEditorAdaptersFactoryService>().GetDocumentBuffer(textBuffer);
        }
    }
}
