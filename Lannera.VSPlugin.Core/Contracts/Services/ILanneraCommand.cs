/*
 * Declares commands for generating apps, workspaces and packages, refreshing and building apps,
 * and managing app watches. Most operations come in both a blocking form and a Task-returning
 * form. RedirectOutput takes an IOutputWindow to receive the commands' text.
 */
using System.Threading.Tasks;
using Lannera.VSPlugin.Core.Annotations;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Source.Domain;

namespace Lannera.VSPlugin.Core.Contracts.Services
{
    public interface ILanneraCommand
    {
        void GenerateApp(ExtAppInfo config);
        Task GenerateAppAsync(ExtAppInfo config);
        void RefreshApp(ExtAppInfo config);
        Task RefreshAppAsync(ExtAppInfo config);
        /// <summary>
        /// Both flags default to false, so a call with only appLocation enables neither option; the
        /// watch members identify an app by this location string.
        /// </summary>
        void StartAppWatch(string appLocation, bool enableInspector = false, bool enableFashion = false);
        void StopAppWatch(string appLocation);
        void StopAllAppWatches();
        bool AppWatchRunning(string appLocation);
        void GenerateWorkspace(ExtWorkspaceInfo config);
        Task GenerateWorkspaceAsync(ExtWorkspaceInfo config);
        void GeneratePackage(ExtPackageInfo config);
        Task GeneratePackageAsync(ExtPackageInfo config);
        void BuildApp([NotNull]string appLocation, BuildType buildType);
        Task BuildAppAsync([NotNull]string appLocation, BuildType buildType);
        void RedirectOutput(IOutputWindow outputWindow);
    }
}
