/*
 * Generates a web publishing targets file beside a project. It reads a template embedded as a
 * manifest resource into the Project object graph with XmlSerializer, then rewrites the exclude
 * list, the per-app build Exec tasks and the custom include pattern, and serializes the result to
 * <ProjectName>.wpp.targets in the project folder. BuildProfile sets every per-project field that
 * the private steps read, so those steps depend on it having run first. When the project reports
 * no apps, any existing profile file is deleted instead. The two virtual stream factories let a
 * subclass replace the template source and the output destination.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Lannera.VSPlugin.Core.Annotations;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Source.Services.Ext.DTO;
using Lannera.VSPlugin.Core.Source.Utils;

namespace Lannera.VSPlugin.Core.Source.Services.Ext {
    public class PublishingProfileBuilder : IPublishingProfileBuilder {
        private readonly IExtService _extService;
        private readonly IFileManager _fileManager;
        private readonly IKeyValueStore _keyValueStore;
        private string[] _apps;
        /// <summary>
        /// Holds the distinct workspace roots followed by the apps that have no workspace. The
        /// builder reuses this list across calls, so BuildProfile clears it before refilling it.
        /// </summary>
        private List<string> _workspacesAndStandAloneApps;
        private string _projectPath;
        private string _projectName;
        private Project _project;
        private bool _projectIsWebsite;

        #region construction

        public PublishingProfileBuilder([NotNull] IExtService extService, [NotNull] IFileManager fileManager, [NotNull] IKeyValueStore keyValueStore) {
            if (extService == null) throw new ArgumentNullException("extService");
            if (fileManager == null) throw new ArgumentNullException("fileManager");
            if (keyValueStore == null) throw new ArgumentNullException("keyValueStore");

            _extService = extService;
            _fileManager = fileManager;
            _keyValueStore = keyValueStore;
            _workspacesAndStandAloneApps = new List<string>();
        }

        #endregion

        #region private

        private string ProfileFullName {
            get { return Path.Combine(_projectPath, _projectName + ".wpp.targets"); }
        }
        #endregion

        public void BuildProfile(IProject project) {
            if (project == null)
                throw new ArgumentNullException("project");

            _apps = project.GetExtApps();
            _projectPath = project.ProjectFolder;
            _projectName = project.ProjectName;
            _projectIsWebsite = project.IsWebSite;

            // Apps that share a workspace collapse to one root through Distinct, and apps whose
            // workspace lookup returns null are kept as their own folders. For example, apps A and
            // B in workspace W plus a standalone app C give [W, C].
            var workspaceRoots = _apps.Select(x => _extService.GetWorkspaceDirectory(x)).Where(x => x != null).Distinct().ToList();
            var standAloneApps = _apps.Where(x => _extService.GetWorkspaceDirectory(x) == null).ToList();
            
            _workspacesAndStandAloneApps.Clear();
            _workspacesAndStandAloneApps.AddRange(workspaceRoots);
            _workspacesAndStandAloneApps.AddRange(standAloneApps);

            //if no apps were detected delete existing profile if it`s present and make no changes
            if (_apps.Any() == false) {
                DeleteProject();
                return;
            }

            // Order matters: the template is reloaded on each run so edits never accumulate, the
            // middle steps all modify _project, and SaveProject writes the result last.
            LoadProject();
            ExcludeAppsFromPackage();
            BuildApps();
            IncludeProductionBuildsToPackage();
            SaveProject();
        }

        protected virtual Stream CreateProfileWriteStream() {
            return new FileStream(ProfileFullName, FileMode.Create);
        }

        protected virtual Stream CreateProfileReadStream() {
            var assembly = Assembly.GetExecutingAssembly();
            return assembly.GetManifestResourceStream("Lannera.VSPlugin.Core.Resources.Lannera.wpp.targets");
        }

        #region private

        private void IncludeProductionBuildsToPackage() {
            // The template must contain a CustomCollectFiles target with at least one item group
            // that holds a _CustomFiles entry; otherwise First throws InvalidOperationException.
            var target = _project.Target.First(x => x.Name == "CustomCollectFiles");
            var itemGroup = target.ItemGroup.First();
            var itemGroupCustomFiles = itemGroup._CustomFiles.First();
            itemGroupCustomFiles.Include = CreateListOfIncludedFolders();
        }

        private void BuildApps() {
            var target = _project.Target.First(x => x.Name == "CustomBeforePublish");
            var cmdLocation = _keyValueStore.GetValue<string>("CmdLocation");
            // When CmdLocation is empty, the bare name lannera.exe is used. For example,
            // "C:\tools" produces the command "C:\tools\lannera.exe" app build, and the quotes
            // keep paths with spaces intact.
            var cmdPath = cmdLocation.IsNullOrEmpty()
                ? "lannera.exe"
                : Path.Combine(cmdLocation, "lannera.exe");
            // Creates one Exec per app, running in that app's folder with console output captured
            // into the OutputOfExec property. Any Exec entries already in the template target are
            // replaced.
            var exec = _apps.Select(app => new ProjectTargetExec() {
                Command = "\"" + cmdPath + "\" app build",
                ConsoleToMSBuild = "true",
                WorkingDirectory = app,
                Output = new ProjectTargetExecOutput[]{new ProjectTargetExecOutput() {
                    PropertyName = "OutputOfExec",
                    TaskParameter = "ConsoleOutput"
                }} 
            }).ToArray();

            target.Exec = exec;
        }

        private void ExcludeAppsFromPackage() {
            // Replaces the entries of the first item group that already has
            // ExcludeFromPackageFolders, and the workspace or app folders are what get excluded.
            var itemGroup = _project.ItemGroup.First(x => x.ExcludeFromPackageFolders != null);
            var folders = _workspacesAndStandAloneApps.Select(x => new ItemGroupExcludeFromPackageFolders() {
                Include = x
            }).ToArray();
            
            itemGroup.ExcludeFromPackageFolders = folders;
        }

        private void SaveProject() {
            // FileMode.Create truncates an existing profile. Disposing the writer also closes the
            // underlying stream.
            using (Stream stream = CreateProfileWriteStream()) {
                using (StreamWriter writer = new StreamWriter(stream)) {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(Project));
                    xmlSerializer.Serialize(writer, _project);
                }
            }
        }

        private void LoadProject() {
            using (Stream stream = CreateProfileReadStream()) {
                using (StreamReader reader = new StreamReader(stream)) {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(Project));
                    _project = (Project)xmlSerializer.Deserialize(reader);
                }
            }
        }

        private void DeleteProject() {
            if (_fileManager.FileExists(ProfileFullName)) {
                _fileManager.DeleteFile(ProfileFullName);
            }
        }

        /// <summary>
        /// For a website, only the first app's name is used. Otherwise the method builds one
        /// pattern per folder, relative to the project, and joins them with semicolons. With
        /// project C:\P and folder C:\P\W, two apps give W\build\production\**\*, while a single
        /// app Foo gives W\build\production\Foo\**\*.
        /// </summary>
        private string CreateListOfIncludedFolders() {

            if (_projectIsWebsite) {
                return Path.Combine("build", "production", _extService.GetExtAppName(_apps[0]), "**", "*");
            }

            List<string> paths = new List<string>();

            foreach (var workspace in  _workspacesAndStandAloneApps) {
                var relative = GetRelativePath(Path.Combine(workspace, "build", "production"));

                paths.Add(_apps.Length > 1
                        ? Path.Combine(relative, "**", "*")
                        : Path.Combine(relative, _extService.GetExtAppName(_apps[0]), "**", "*"));
            }

            return string.Join(";", paths);
        }

        /// <summary>
        /// Removes every case-sensitive occurrence of the project path and trims the backslashes. A
        /// folder outside the project keeps its absolute path.
        /// </summary>
        private string GetRelativePath(string path) {
            return path.Replace(_projectPath, string.Empty).Trim('\\');
        }
        #endregion
    }
}
