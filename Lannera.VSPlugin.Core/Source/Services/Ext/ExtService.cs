using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lannera.VSPlugin.Core.Annotations;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Core.Source.Services.Ext.DTO;
using Lannera.VSPlugin.Core.Source.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

///-------------------------------------------------------------------------------------------------
// file:	Source\Services\Ext\ExtService.cs
//
// summary:	Implements the ext service class.
///-------------------------------------------------------------------------------------------------

namespace Lannera.VSPlugin.Core.Source.Services.Ext
{
    ///-------------------------------------------------------------------------------------------------
    /// <summary>   Ext service. </summary>
    ///
    /// <seealso cref="IExtService"/>
    ///-------------------------------------------------------------------------------------------------
    
    public class ExtService : IExtService
    {
        #region FIELDS
        ///-------------------------------------------------------------------------------------------------
        /// <summary>   The file manager. </summary>
        ///-------------------------------------------------------------------------------------------------

        private readonly IFileManager _fileManager;
        #endregion
        
        ///-------------------------------------------------------------------------------------------------
        /// <summary>   Initializes a new instance of the <see cref="ExtService"/> class. </summary>
        ///
        /// <exception cref="ArgumentNullException">    Thrown when one or more required arguments are
        ///                                             null. </exception>
        ///
        /// <param name="fileManager">  Manager for file. </param>
        ///-------------------------------------------------------------------------------------------------

        public ExtService(IFileManager fileManager)
        {
            if(fileManager == null)
                { throw new ArgumentNullException(nameof(fileManager)); }

            this._fileManager = fileManager;
        }
        
        ///-------------------------------------------------------------------------------------------------
        /// <summary>   Check whether the given path is a valid Ext application. </summary>
        ///
        /// <exception cref="ArgumentNullException">    Thrown when one or more required arguments are
        ///                                             null. </exception>
        ///
        /// <param name="path"> Full pathname of the file. </param>
        ///
        /// <returns>   True if the given path is Ext application, false if not. </returns>
        ///-------------------------------------------------------------------------------------------------

        public bool IsExtApp([NotNull] string path)
        {
            if(StringUtils.IsNullOrEmpty(path))
                { throw new ArgumentNullException(nameof(path)); }

            return
                this._fileManager.FileExists(System.IO.Path.Combine(path, "app.json")) &&
                this._fileManager.FileExists(System.IO.Path.Combine(path, "app.js"));
        }

        ///-------------------------------------------------------------------------------------------------
        /// <summary>   Gets the name of the Ext application from 'app.json'. </summary>
        ///
        /// <exception cref="ArgumentNullException">    Thrown when one or more required arguments are
        ///                                             null. </exception>
        /// <exception cref="ArgumentException">        Thrown when one or more arguments have
        ///                                             unsupported or illegal values. </exception>
        ///
        /// <param name="path"> Full pathname of the file. </param>
        ///
        /// <returns>   The name of the Ext application. </returns>
        ///-------------------------------------------------------------------------------------------------

        public string GetExtAppName([NotNull] string path)
        {
            if(path == null)
                { throw new ArgumentNullException(nameof(path)); }
            
            if(!this.IsExtApp(path))
                { throw new ArgumentException(Errors.InvalidAppPath); }

            // read json file
            var appJsonContent = this._fileManager.ReadAllTextFromFile(
                System.IO.Path.Combine(path, "app.json"));
            var appConfig = JObject.Parse(appJsonContent);
            
            // parse json content
            return appConfig["name"].ToString();
        }

        ///-------------------------------------------------------------------------------------------------
        /// <summary>   Gets the Ext applications found at a given path. </summary>
        ///
        /// <exception cref="ArgumentNullException">    Thrown when one or more required arguments are
        ///                                             null. </exception>
        ///
        /// <param name="path"> A path from which find Ext applications. </param>
        ///
        /// <returns>   List of applications found at the given path. </returns>
        ///-------------------------------------------------------------------------------------------------

        public string[] GetExtApps(string path)
        {
            if(StringUtils.IsNullOrEmpty(path))
                { throw new ArgumentNullException(nameof(path)); }
            
            var files = this._fileManager.GetFiles(path, "app.json", SearchOption.AllDirectories);
            var directories =
                files
                .Select(x => this._fileManager.GetParentDirectory(x))
                .Where(x => !x.Replace(path, string.Empty).Contains("\\ext\\") &&
                            !x.Replace(path, string.Empty).Contains("\\touch\\") && 
                            !x.Replace(path, string.Empty).Contains("\\build\\") && 
                            this.IsExtApp(x));

            return directories.ToArray();
        }

        ///-------------------------------------------------------------------------------------------------
        /// <summary>   Gets the application folder containing a given file or folder. </summary>
        ///
        /// <exception cref="ArgumentNullException">    Thrown when one or more required arguments are
        ///                                             null. </exception>
        ///
        /// <param name="path"> Full pathname of the file. </param>
        ///
        /// <returns>   The application directory. </returns>
        ///-------------------------------------------------------------------------------------------------

        public string GetAppDirectory(string path)
        {
            if(StringUtils.IsNullOrEmpty(path))
                { throw new ArgumentNullException(nameof(path)); }
            
            while (this._fileManager.DirectoryExists(path))
            {
                if(this.IsExtApp(path))
                    { return path; }

                path = this._fileManager.GetParentDirectory(path);
            }

            return null;
        }

        ///-------------------------------------------------------------------------------------------------
        /// <summary>   Checks whether a given path is an Ext workspace. </summary>
        ///
        /// <exception cref="ArgumentNullException">    Thrown when one or more required arguments are
        ///                                             null. </exception>
        ///
        /// <param name="path"> Full pathname of the file. </param>
        ///
        /// <returns>   True if the path is an Ext workspace, false if not. </returns>
        ///-------------------------------------------------------------------------------------------------

        public bool IsExtWorkspace(string path)
        {
            if(StringUtils.IsNullOrEmpty(path))
                { throw new ArgumentNullException(nameof(path)); }

            var directory = this._fileManager.GetDirectoryName(path);
            return directory != "ext" && directory != "touch" && this._fileManager.FileExists(System.IO.Path.Combine(path, "workspace.json"));
        }

        ///-------------------------------------------------------------------------------------------------
        /// <summary>   Gets the workspace directory containing a given application. </summary>
        ///
        /// <exception cref="ArgumentNullException">    Thrown when one or more required arguments are
        ///                                             null. </exception>
        ///
        /// <param name="path"> Full pathname of the file. </param>
        ///
        /// <returns>   The workspace directory. </returns>
        ///-------------------------------------------------------------------------------------------------

        public string GetWorkspaceDirectory(string path)
        {
            if(StringUtils.IsNullOrEmpty(path))
                { throw new ArgumentNullException(nameof(path)); }
            
            while (this._fileManager.DirectoryExists(path))
            {
                if(this.IsExtWorkspace(path) && !this.IsExtApp(path))
                    { return path; }

                path = this._fileManager.GetParentDirectory(path);
            }

            return null;
        }

        ///-------------------------------------------------------------------------------------------------
        /// <summary>   Gets the sdks packaged with an Ext workspace. </summary>
        ///
        /// <exception cref="ArgumentNullException">    Thrown when one or more required arguments are
        ///                                             null. </exception>
        ///
        /// <param name="path"> Full pathname of the file. </param>
        ///
        /// <returns>   List of sdks. </returns>
        ///-------------------------------------------------------------------------------------------------

        public List<SdkInfo> GetWorkspaceSdks(string path)
        {
            if(StringUtils.IsNullOrEmpty(path))
                { throw new ArgumentNullException(nameof(path)); }

            var sdks = new List<SdkInfo>();

            var extPath = System.IO.Path.Combine(path, "ext");
            var touchPath = System.IO.Path.Combine(path, "touch");

            if(this._fileManager.DirectoryExists(extPath))
                { sdks.Add(this.GetSdkInfo(extPath)); }

            if(this._fileManager.DirectoryExists(touchPath))
                { sdks.Add(this.GetSdkInfo(touchPath)); }

            return sdks;
        }

        ///-------------------------------------------------------------------------------------------------
        /// <summary>   Gets information about a given sdk looking for 'package.json'. </summary>
        ///
        /// <exception cref="ArgumentNullException">    Thrown when one or more required arguments are
        ///                                             null. </exception>
        ///
        /// <param name="path"> Full pathname of the file. </param>
        ///
        /// <returns>   The sdk information. </returns>
        ///-------------------------------------------------------------------------------------------------

        public SdkInfo GetSdkInfo(string path)
        {
            if(StringUtils.IsNullOrEmpty(path))
                { throw new ArgumentNullException(nameof(path)); }

            var sdkInfo = new SdkInfo
            {
                Path = path
            };

            if(!sdkInfo.IsValid())
                { return null; }

            try
            {
                var packageJson = JObject.Parse(this._fileManager.ReadAllTextFromFile(System.IO.Path.Combine(path, "package.json")));
                sdkInfo.Name = packageJson["name"].ToString();
                sdkInfo.Version = packageJson["version"].ToString();
                sdkInfo.CompatVersion = packageJson["compatVersion"].ToString();
            }
            catch (Exception)
            {
                var configFile = this._fileManager.ReadAllLinesFromFile(System.IO.Path.Combine(path, "cmd", "lannera.cfg"));
                var configDictionary = new Dictionary<string, string>();

                foreach(var configLine in configFile)
                {
                    if(configLine.StartsWith("#")) { continue; }

                    var lineContent = configLine.Split('=');

                    if(lineContent.Length == 2)
                        { configDictionary.Add(lineContent[0], lineContent[1]); }
                }

                sdkInfo.Name = configDictionary["framework.name"];
                sdkInfo.Version = configDictionary["framework.version"];
            }

            sdkInfo.Path = path;

            return sdkInfo;
        }

        ///-------------------------------------------------------------------------------------------------
        /// <summary>   Gets the themes from a given sdk. </summary>
        ///
        /// <exception cref="ArgumentNullException">    Thrown when one or more required arguments are
        ///                                             null. </exception>
        ///
        /// <param name="sdkInfo">  Information describing the sdk. </param>
        /// <param name="toolkit">  (Optional) the toolkit. </param>
        ///
        /// <returns>   The themes. </returns>
        ///-------------------------------------------------------------------------------------------------

        public List<string> GetThemes(SdkInfo sdkInfo, string toolkit = null)
        {
            if(sdkInfo == null)
                { throw new ArgumentNullException(nameof(sdkInfo)); }

            // ext version below 6
            if(sdkInfo.MajorVersion < 6)
                { toolkit = null; }

            var themeNames = new List<string>();
            var packages = System.IO.Path.Combine(sdkInfo.Path, toolkit ?? "packages");

            if(StringUtils.IsNullOrEmpty(toolkit) && sdkInfo.MajorVersion >= 6)
                { toolkit = "universal"; }

            if(toolkit == "universal")
            {
                themeNames.Add("theme-triton");
                themeNames.Add("theme-neptune");
                return themeNames;
            }

            // no theme found
            if(!this._fileManager.DirectoryExists(packages))
            {
                return themeNames;
            }

            this.ReadThemesFromPackages(sdkInfo, packages, themeNames);

            return OrderThemes(sdkInfo, toolkit, themeNames);
        }
        
        ///-------------------------------------------------------------------------------------------------
        /// <summary>   Check for lannera project that are open in visual studio not originally in the
        ///             SDK's path, so we can create the folder for them and build from in the future
        ///             </summary>
        ///
        /// <exception cref="ArgumentNullException">    Thrown when one or more required arguments are
        ///                                             null. </exception>
        ///
        /// <param name="solutionPath"> Full pathname of the solution file. </param>
        /// <param name="project">      The project. </param>
        ///-------------------------------------------------------------------------------------------------

        public void CheckForExternalLanneraProject(string solutionPath, IProject project)
        {
            if(solutionPath == null)
                { throw new ArgumentNullException(nameof(solutionPath)); }

            if(project == null)
                { throw new ArgumentNullException(nameof(project)); }

            if(!project.IsLanneraNature)
                { return; }

            var ideConfigPath = System.IO.Path.Combine(solutionPath, ".lannera\\ide", "config.json");
            var projPath = project.IsWebSite ? project.FullName.ToLower() : System.IO.Path.GetDirectoryName(project.FullName).ToLower();
            
            if(projPath.StartsWith(solutionPath.ToLower()))
                { return; }

            // creates the file if it doesn't exist
            if(!this._fileManager.FileExists(ideConfigPath))
            {
                this._fileManager.CreateDirectory(System.IO.Path.Combine(solutionPath, ".lannera\\ide"));
                this._fileManager.CopyFile(System.IO.Path.Combine(Constants.ResourcesDirectory, "empty-lannera-ide-config.txt"), ideConfigPath);
            }

            var ideConfigContent = this._fileManager.ReadAllTextFromFile(ideConfigPath);
            var ideConfig = JsonConvert.DeserializeObject<IdeConfig>(ideConfigContent);
            
            if(ideConfig.Include != null && ideConfig.Include.Any(path =>
            {
                var p1 = this._fileManager.GetFullPath(projPath).TrimEnd('\\');
                var p2 = this._fileManager.GetFullPath(path).TrimEnd('\\');
                
                return string.Equals(p1, p2, StringComparison.InvariantCultureIgnoreCase);
            }))
                { return; }
            
            ideConfigContent = ideConfig.Include != null ?
                MiscUtils.AddItemToJsonArray(ideConfigContent, "include", projPath) :
                MiscUtils.AddJsonArrayWithItem(ideConfigContent, "include", projPath);
            
            this._fileManager.WriteAllTextToFile(ideConfigPath, ideConfigContent);
        }

        ///-------------------------------------------------------------------------------------------------
        /// <summary>   Gets the path of the external sdk's located at the given solution.  </summary>
        ///
        /// <param name="solutionPath"> Full pathname of the file. </param>
        ///
        /// <returns>   The external sdk paths. </returns>
        ///-------------------------------------------------------------------------------------------------

        public List<string> GetExternalSdkPaths(string solutionPath)
        {
            var ideConfigPath = System.IO.Path.Combine(solutionPath, ".lannera\\ide", "config.json");
            
            if(this._fileManager.FileExists(ideConfigPath))
            {
                var ideConfigContent = this._fileManager.ReadAllTextFromFile(ideConfigPath);
                var ideConfig = JsonConvert.DeserializeObject<IdeConfig>(ideConfigContent);

                return ideConfig == null || ideConfig.Include == null ? new List<string>() : ideConfig.Include;
            }

            return new List<string>();
        }

        ///-------------------------------------------------------------------------------------------------
        /// <summary>   Removes the external sdk path described by solutionPath and path. </summary>
        ///
        /// <param name="solutionPath"> Full pathname of the file. </param>
        /// <param name="path">         Full pathname of the file. </param>
        ///-------------------------------------------------------------------------------------------------

        public void RemoveExternalSdkPath(string solutionPath, string path)
        {
            var ideConfigPath = System.IO.Path.Combine(solutionPath, ".lannera\\ide", "config.json");
            
            if(!this._fileManager.FileExists(ideConfigPath))
                { return; }

            try
            {
                var ideConfigContent = this._fileManager.ReadAllTextFromFile(ideConfigPath);
                var ideConfig = JsonConvert.DeserializeObject<IdeConfig>(ideConfigContent);

                if(ideConfig.Include == null || !ideConfig.Include.Any(x => x.Equals(path, StringComparison.InvariantCultureIgnoreCase)))
                    { return; }

                ideConfigContent = MiscUtils.RemoveItemFromJsonArray(ideConfigContent, "include", path);
                this._fileManager.WriteAllTextToFile(ideConfigPath, ideConfigContent);
            }
            catch(Exception) { }
        }

        ///-------------------------------------------------------------------------------------------------
        /// <summary>   Creates sass file for view. </summary>
        ///
        /// <exception cref="ArgumentNullException">        Thrown when one or more required arguments are
        ///                                                 null. </exception>
        /// <exception cref="InvalidOperationException">    Thrown when the requested operation is
        ///                                                 invalid. </exception>
        ///
        /// <param name="viewPath"> Full pathname of the view file. </param>
        ///
        /// <returns>   A path to the sass file. </returns>
        ///-------------------------------------------------------------------------------------------------

        public string CreateSassFileForView(string viewPath)
        {
            if(viewPath == null)
                { throw new ArgumentNullException(nameof(viewPath)); }

            var sassFilePath = viewPath.Replace("\\app\\view\\", "\\sass\\src\\view\\");
            sassFilePath = sassFilePath.Replace("\\classic\\src\\view\\", "\\classic\\sass\\src\\view\\");
            sassFilePath = sassFilePath.Replace("\\modern\\src\\view\\", "\\modern\\sass\\src\\view\\");
            sassFilePath = System.IO.Path.ChangeExtension(sassFilePath, ".scss");
                
            if(this._fileManager.FileExists(sassFilePath))
                { throw new InvalidOperationException(string.Format(Errors.FileAlreadyExists, sassFilePath)); }

            var directory = this._fileManager.GetParentDirectory(sassFilePath);

            if(!this._fileManager.DirectoryExists(directory))
                { this._fileManager.CreateDirectory(directory); }

            this._fileManager.WriteAllTextToFile(sassFilePath, string.Empty);
            return sassFilePath;
        }

        #region PRIVATE METHODS
        private void ReadThemesFromPackages(SdkInfo sdkInfo, string packages, List<string> themeNames)
        {
            foreach (var directory in this._fileManager.GetDirectories(packages))
            {
                var packageJson = System.IO.Path.Combine(directory, "package.json");

                if(!this._fileManager.FileExists(packageJson))
                    { continue; }

                var package = JObject.Parse(this._fileManager.ReadAllTextFromFile(packageJson));
                var type = (package["lannera"] != null ? package["lannera"]["type"] : package["type"]).ToString();

                if(type != "theme")
                    { continue; }

                var themeName = (package["lannera"] != null ? package["lannera"]["name"] : package["name"]).ToString();
                                    
                // since ext 6
                if(sdkInfo.MajorVersion >= 6 && (themeName == "theme-base" || themeName == "theme-neutral" || themeName == "theme-device-base"))
                    { continue; }

                themeNames.Add(themeName);
            }
        }

        private static List<string> OrderThemes(SdkInfo sdkInfo, string toolkit, List<string> themeNames)
        {
            if(toolkit == "classic" || (sdkInfo.MajorVersion < 6 && sdkInfo.Name == "ext"))
            {
                return
                    themeNames
                        .OrderBy(x => !x.Contains("theme-triton"))
                        .ThenBy(x => !x.Contains("theme-crisp"))
                        .ThenBy(x => !x.Contains("theme-neptune"))
                        .ToList();
            }
            else
            {
                return
                    themeNames
                        .OrderBy(x => !x.Contains("theme-triton"))
                        .ThenBy(x => !x.Contains("theme-neptune"))
                        .ToList();
            }
        }
        #endregion
    }
}
