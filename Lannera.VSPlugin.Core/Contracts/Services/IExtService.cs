/*
 * Declares path-based queries and edits for Ext apps, workspaces and SDKs. Most members take a
 * path string, and SDK details travel as SdkInfo values, which GetThemes then consumes. External
 * SDK paths are read and removed per solution path.
 */
using System.Collections.Generic;
using Lannera.VSPlugin.Core.Annotations;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;

namespace Lannera.VSPlugin.Core.Contracts.Services
{
    public interface IExtService
    {
        bool IsExtApp(string path);
        string GetExtAppName(string path);
        string[] GetExtApps([NotNull] string path);
        string GetAppDirectory([NotNull] string path);
        bool IsExtWorkspace(string path);
        string GetWorkspaceDirectory(string path);
        List<SdkInfo> GetWorkspaceSdks(string path);
        SdkInfo GetSdkInfo(string path);
        /// <summary>
        /// The toolkit argument defaults to null, so callers may leave it out.
        /// </summary>
        List<string> GetThemes(SdkInfo sdkInfo, string toolkit = null);
        List<string> GetExternalSdkPaths(string solutionPath);
        void CheckForExternalLanneraProject(string solutionFile, IProject project);
        void RemoveExternalSdkPath(string solutionPath, string path);
        string CreateSassFileForView(string viewPath);
    }
}
