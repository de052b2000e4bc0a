/*
 * Wraps a Visual Studio solution for the core contracts, reading its name, folder, build
 * configuration and projects, with solution folders flattened into one project list. Types copies
 * each project's output folder into a per-instance temp directory, loads each assembly in a
 * throwaway AppDomain through AssemblyProxy to collect its declared classes, then deletes temp
 * directories. The wrapped solution is either set explicitly, as Adapt does, or taken from the
 * package's DTE on every access.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppDomainToolkit;
using EnvDTE;
using CommonServiceLocator;
using Lannera.VSIX.Source;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Source;
using Lannera.VSPlugin.Core.Source.Domain;
using Lannera.VSPlugin.Wizards.Source.Adapters;
using ISolution = Lannera.VSPlugin.Core.Contracts.VisualStudio.ISolution;
using Project = EnvDTE.Project;
using Constants = Lannera.VSPlugin.Core.Source.Constants;
using SolutionConfiguration = Lannera.VSPlugin.Core.Source.Domain.SolutionConfiguration;

namespace Lannera.VSIX.Source.Adapters
{
    [Serializable]
    public class SolutionAdapter : ISolution
    {
        private const String SolutionFolderKind = "{66A26720-8FB5-11D2-AA7E-00C04F688DDE}";
        private const String ItemFolderKind = "{66A2671D-8FB5-11D2-AA7E-00C04F688DDE}";

        private readonly IFileManager _fileManager;
        private readonly String _temporaryDirectory;
        private _Solution _solution;

        public SolutionAdapter()
        {
            // The "temp" prefix is what DeleteTemporaryDirectories matches with "temp*", so the
            // two must stay in step.
            _temporaryDirectory = Path.Combine(Constants.WorkingDirectory, "temp" + Guid.NewGuid());
            _fileManager = ServiceLocator.Current.GetInstance<IFileManager>();
        }

        public _Solution Solution
        {
            get
            {
                // With nothing set, each read goes back to the package DTE's current solution.
                return _solution ?? VSIXPackage.Dte.Solution;
            }
            set
            {
                _solution = value;
            }
        }

        public String FullName
        {
            get { return Solution.FullName; }
        }

        public String SolutionFolder
        {
            get { return Path.GetDirectoryName(Solution.FullName); }
        }

        public IEnumerable<IProject> Projects
        {
            get { return GetAllProjectsInFlatList(Solution.Projects.OfType<Project>()).Select(p => new ProjectAdapter(p)); }
        }

        public IEnumerable<IProject> ActiveProjects
        {
            get
            {
                var items = Solution.DTE.ActiveSolutionProjects as Array;
                // ActiveSolutionProjects is read as an Array; when it is not one, no projects are
                // returned.
                if (items == null) return Enumerable.Empty<IProject>();

                return GetAllProjectsInFlatList(items.OfType<Project>()).Select(p => new ProjectAdapter(p));
            }
        }

        public IProject GetProjectByName(String name)
        {
            // Matches on UniqueName ignoring case; SingleOrDefault gives null for no match and
            // throws if two projects share the name.
            return
                GetAllProjectsInFlatList(Solution.Projects.OfType<Project>())
                    .Where(p => p.UniqueName.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    .Select(p => new ProjectAdapter(p))
                    .SingleOrDefault();
        }

        public SolutionConfiguration Configuration
        {
            // The active configuration name must equal a SolutionConfiguration member name, since
            // Enum.Parse is case-sensitive here, or this throws.
            get { return (SolutionConfiguration)Enum.Parse(typeof (SolutionConfiguration), Solution.SolutionBuild.ActiveConfiguration.Name); }
        }

        public IEnumerable<TypeDto> Types
        {
            get
            {
                var types = new List<TypeDto>();

                try
                {
                    var projects = Projects;
                    foreach (var project in projects)
                    {
                        // Each project's output lands in the same temp directory, and its assembly
                        // is then read from there by assembly name.
                        CopyProjectToTemporaryDirectory(project);
                        types.AddRange(GetAssemblyTypes(project));
                    }
                }
                finally
                {
                    // Runs even when a copy or load throws, so temp directories do not pile up;
                    // the exception still propagates.
                    DeleteTemporaryDirectories();
                }

                return types;
            }
        }

        private IEnumerable<TypeDto> GetAssemblyTypes(IProject project)
        {
            IEnumerable<TypeDto> types;

            var assemblyPath = Path.Combine(_temporaryDirectory, project.AssemblyName);
            // Disposing the context at the end of the using block unloads the separate domain, so
            // the copied assembly is loaded and released there rather than in Visual Studio's own
            // domain.
            using (var context = AppDomainContext.Create())
            {
                var proxy = RemoteFunc.Invoke(context.Domain, assemblyPath, path => new AssemblyProxy(path));
                types = proxy.GetDeclaredTypes();
            }

            return types;
        }

        private void CopyProjectToTemporaryDirectory(IProject project)
        {
            _fileManager.CopyDirectory(project.AssemblyFolder, _temporaryDirectory);
        }

        private void DeleteTemporaryDirectories()
        {
            // Deletes every temp* directory directly under the working directory, not only this
            // instance's; a directory that fails to delete is skipped so the rest are still tried.
            var directories = _fileManager.GetDirectories(Constants.WorkingDirectory, "temp*", SearchOption.TopDirectoryOnly);
            foreach (var directory in directories)
            {
                try
                {
                    _fileManager.DeleteDirectory(directory);
                }
                catch (Exception)
                {

                }
            }
        }

        private static IEnumerable<Project> GetAllProjectsInFlatList(IEnumerable<Project> solutionItems)
        {
            var projects = new List<Project>();
            foreach (var solutionItem in solutionItems)
            {
                // Solution folders are expanded recursively and item folders dropped; anything
                // else counts as a project.
                if (solutionItem.Kind == SolutionFolderKind)
                {
                    projects.AddRange(GetSolutionFolderProjects(solutionItem));
                }
                else if (solutionItem.Kind != ItemFolderKind)
                {
                    projects.Add(solutionItem);
                }
            }

            return projects;
        }

        private static IEnumerable<Project> GetSolutionFolderProjects(Project solutionFolder)
        {
            var subProjects = new List<Project>();
            // ProjectItems is indexed from 1, so the loop runs from 1 to Count inclusive.
            for (var i = 1; i <= solutionFolder.ProjectItems.Count; i++)
            {
                var subProject = solutionFolder.ProjectItems.Item(i).SubProject;
                // Items with no subproject are skipped; nested solution folders recurse.
                if (subProject == null) continue;

                if (subProject.Kind == SolutionFolderKind)
                {
                    subProjects.AddRange(GetSolutionFolderProjects(subProject));
                }
                else
                {
                    subProjects.Add(subProject);
                }
            }
            return subProjects;
        }
    }

    public static class SolutionExtensions
    {
        public static ISolution Adapt(this _Solution solution)
        {
            // Pins the adapter to the given solution instead of the DTE's current one.
            return new SolutionAdapter { Solution = solution };
        }
    }
}
