using Lannera.VSPlugin.Core;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Wizards.Source.Aspects;
using System;
using System.IO;
using EnvDTE;

namespace Lannera.VSPlugin.Wizards.Source.Adapters
{
    public class ProjectAdapter : IProject
    {
        #region Public properties

        /// <summary>
        /// Get the path to the project assembly.
        /// </summary>
        /// <value>
        /// The Project assembly path.
        /// </value>
        public string AssemblyPath
        {
            get { return Path.Combine(AssemblyFolder, AssemblyName); }
        }

        /// <summary>
        /// Get the name of the project assembly.
        /// </summary>
        /// <value>
        /// The Project Assembly name.
        /// </value>
        public string AssemblyName
        {
            get
            {
                return _project.Properties.Item("OutputFileName").Value.ToString();
            }
        }

        /// <summary>
        /// Get the path of the directory (in the local filesystem) that contains the built assembly.
        /// </summary>
        /// <value>
        /// The Project output folder.
        /// </value>
        public string AssemblyFolder
        {
            get
            {
                string projectFolder = _project.Properties.Item("FullPath").Value.ToString();
                string outputPath = _project.ConfigurationManager.ActiveConfiguration.Properties.Item("OutputPath").Value.ToString();
                return Path.Combine(projectFolder, outputPath).Trim('\\');
            }
        }

        /// <summary>
        /// Get the local path of the project. For websites, the full name is returned
        /// </summary>
        /// <value>The Project folder.</value>
        public string ProjectFolder
        {
            get
            {
                if (IsWebSite)
                {
                    return FullName;
                }
                
                DirectoryInfo projectFolder = Directory.GetParent(FullName);
                return projectFolder.FullName;
            }
        }

        /// <summary>
        /// Get the name of the project.
        /// </summary>
        /// <value>The Project name.</value>
        public string ProjectName
        {
            get { return _project.Name; }
        }

        public string FullName
        {
            get { return _project.Properties.Item("FullPath").Value as string; }
        }

        /// <summary>
        /// Gets or set value indication whether or not the project is a Lannera Nature project.
        /// </summary>
        public bool IsLanneraNature
        {
            get { return _project.Globals != null && _project.Globals.VariableExists["lanneraNature"] && bool.Parse((string)_project.Globals["lanneraNature"]); }
            set
            {
                _project.Globals["lanneraNature"] = value ? "True" : "False";
                _project.Globals.VariablePersists["lanneraNature"] = true;
            }
        }

        public bool IsWebSite
        {
            get { return _project.Kind.Equals("{E24C65DC-7377-472B-9ABA-BC803B73C61A}", StringComparison.InvariantCultureIgnoreCase); }
        }

        #endregion

        private readonly Project _project;

        #region Constructor

        /// <summary>
        /// Creates new instance of <see cref="ProjectAdapter"/>
        /// </summary>
        /// <param name="project">An instance of <see cref="Project"/>.</param>
        /// <exception cref="System.ArgumentNullException">project is null.</exception>
        public ProjectAdapter(Project project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            _project = project;
        }
        #endregion

        #region Public methods

        public void AddFromDirectory(string directory)
        {
            var projectHelper = new ProjectHelper(_project);
            projectHelper.AddFromDirectory(directory);
        }

        public void SetStartPage(string url)
        {
            _project.Properties.Item("WebApplication.DebugStartAction").Value =
                VsWebSite.webStartAction.webStartActionSpecificPage;
            _project.Properties.Item("WebApplication.StartPageUrl").Value = url;
            _project.IsDirty = true;
        }

        public void AddFromDirectoryIfExist(string directory)
        {
            if (Directory.Exists(directory))
            {
                AddFromDirectory(directory);
            }
        }

        public void AddFromFile(string path)
        {
            _project.ProjectItems.AddFromFile(path);
        }

        public void Save()
        {
            _project.Save("");
        }

        public object GetGlobal(string key)
        {
            if (_project.Globals.VariableExists[key])
            {
                return _project.Globals[key];
            }

            return null;
        }

        public void SetGlobal(string key, object value)
        {
            _project.Globals[key] = value;
            _project.Globals.VariablePersists[key] = true;
            _project.Save("");
        }

        public bool GlobalExists(string key)
        {
            return _project.Globals.VariableExists[key];
        }

        public string[] GetExtApps()
        {
            return _extService.GetExtApps(ProjectFolder);
        }

        #endregion

        #region Services

        [Inject]
        private IExtService _extService { get; set; }

        #endregion

    }
}
