// Stand-in for Visual Studio (the host program): a project of the solution, over its project file on
// disk. Globals persist in the project file as Visual Studio keeps them (ProjectExtensions/UserProperties);
// items added are written as Content items.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using EnvDTE;

namespace VisualStudioHost
{
    public class HostProject
    {
        public const string CSharpKind = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
        public const string WebSiteKind = "{E24C65DC-7377-472B-9ABA-BC803B73C61A}";
        private static readonly XNamespace MsBuild = "http://schemas.microsoft.com/developer/msbuild/2003";

        private readonly Host _host;
        private readonly Dictionary<string, object> _globals = new Dictionary<string, object>();
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        public HostProject(Host host, string fullName, bool isWebSite = false)
        {
            _host = host;
            FullName = fullName;
            IsWebSite = isWebSite;
            Folder = isWebSite ? fullName.TrimEnd('\\') : Path.GetDirectoryName(fullName);
            Name = Path.GetFileNameWithoutExtension(fullName.TrimEnd('\\'));
            _properties["FullPath"] = isWebSite ? FullName : Folder + "\\";
            _properties["OutputFileName"] = Name + ".dll";
            LoadGlobals();

            var project = new StandIn<Project>()
                .Returns("get_Name", () => Name)
                .Returns("get_FullName", () => FullName)
                .Returns("get_UniqueName", () => UniqueName)
                .Returns("get_Kind", () => IsWebSite ? WebSiteKind : CSharpKind)
                .Returns("get_Properties", () => PropertyBag(_properties))
                .Returns("get_Globals", () => Globals)
                .Returns("get_ProjectItems", () => ProjectItems)
                .Returns("get_Object", () => WebSite)
                .Returns("get_DTE", () => _host.Dte)
                .Returns("get_ConfigurationManager", () => ConfigurationManager)
                .On("set_IsDirty", args => null)
                .On("Save", args => { Save(); return null; });
            Project = project.Object;
        }

        public string Name { get; }
        public string FullName { get; }
        /// <summary>The name the build events give: the path below the solution folder, else the full name.</summary>
        public string UniqueName => FullName.StartsWith(_host.SolutionFolder) ? FullName.Substring(_host.SolutionFolder.Length + 1) : FullName;
        public string Folder { get; }
        public bool IsWebSite { get; }
        public Project Project { get; }
        public List<string> AddedFiles { get; } = new List<string>();
        public int Saves { get; private set; }
        public IReadOnlyDictionary<string, object> Settings => _properties;
        public IReadOnlyDictionary<string, object> GlobalValues => _globals;
        public int WebSiteRefreshes { get; private set; }

        /// <summary>The project item of a file of this project.</summary>
        public ProjectItem Item(string path)
        {
            return _host.Items.Item(this, path);
        }

        private Globals Globals => new StandIn<Globals>()
            .On("get_VariableExists", args => _globals.ContainsKey((string)args[0]))
            .On("get_VariableValue", args => _globals.TryGetValue((string)args[0], out var value) ? value : null)
            .On("set_VariableValue", args => _globals[(string)args[0]] = args[1])
            .On("set_VariablePersists", args => null)
            .Object;

        private ProjectItems ProjectItems => new StandIn<ProjectItems>()
            .Returns("get_Count", () => 0)
            .On("AddFromFile", args => AddFromFile((string)args[0]))
            .Object;

        private object WebSite => IsWebSite
            ? new StandIn<VsWebSite.VSWebSite>().On("Refresh", args => WebSiteRefreshes++).Object
            : null;

        private ConfigurationManager ConfigurationManager => new StandIn<ConfigurationManager>()
            .Returns("get_ActiveConfiguration", () => new StandIn<Configuration>()
                .Returns("get_Properties", () => PropertyBag(new Dictionary<string, object> { ["OutputPath"] = "bin\\" }))
                .Object)
            .Object;

        internal static Properties PropertyBag(Dictionary<string, object> values)
        {
            return new StandIn<Properties>()
                .On("Item", args => new StandIn<Property>()
                    .Returns("get_Value", () => values.TryGetValue((string)args[0], out var value) ? value : null)
                    .On("set_Value", set => values[(string)args[0]] = set[0])
                    .Object)
                .Object;
        }

        private ProjectItem AddFromFile(string path)
        {
            AddedFiles.Add(path);
            if (!IsWebSite && File.Exists(FullName))
            {
                var document = XDocument.Load(FullName);
                var group = new XElement(MsBuild + "ItemGroup", new XElement(MsBuild + "Content", new XAttribute("Include", Relative(path))));
                document.Root.Add(group);
                document.Save(FullName);
            }
            return Item(path);
        }

        private string Relative(string path)
        {
            var prefix = Folder + "\\";
            return path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? path.Substring(prefix.Length) : path;
        }

        private void Save()
        {
            Saves++;
            if (IsWebSite || !File.Exists(FullName))
            {
                return;
            }

            var document = XDocument.Load(FullName);
            var extensions = document.Root.Element(MsBuild + "ProjectExtensions");
            extensions?.Remove();
            if (_globals.Count > 0)
            {
                document.Root.Add(new XElement(MsBuild + "ProjectExtensions",
                    new XElement(MsBuild + "VisualStudio",
                        new XElement(MsBuild + "UserProperties", _globals.Select(g => new XAttribute(g.Key, g.Value))))));
            }
            document.Save(FullName);
        }

        private void LoadGlobals()
        {
            if (IsWebSite || !File.Exists(FullName))
            {
                return;
            }

            var properties = XDocument.Load(FullName).Descendants(MsBuild + "UserProperties").FirstOrDefault();
            foreach (var attribute in properties?.Attributes() ?? Enumerable.Empty<XAttribute>())
            {
                _globals[attribute.Name.LocalName] = attribute.Value;
            }
        }
    }
}
