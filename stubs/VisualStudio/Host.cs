// Stand-in for Visual Studio (the host program): a solution folder on disk with its projects, the DTE
// automation model over it, the output window, status bar, selection and events, handed to the package
// as Visual Studio hands its services. What happens is printed to Log.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace VisualStudioHost
{
    public class Host
    {
        private readonly List<HostProject> _projects = new List<HostProject>();
        private readonly List<Delegate> _opened = new List<Delegate>();
        private readonly List<Delegate> _afterClosing = new List<Delegate>();
        private readonly List<Delegate> _buildDone = new List<Delegate>();
        private readonly List<Delegate> _buildProjConfigBegin = new List<Delegate>();
        private readonly Dictionary<string, IVsOutputWindowPane> _panes = new Dictionary<string, IVsOutputWindowPane>();
        private string _selectedPath;
        private HostProject _selectedProject;

        public Host(string solutionFolder, TextWriter log = null)
        {
            Log = log ?? Console.Out;
            SolutionFolder = solutionFolder.TrimEnd('\\', '/');
            var solutionFile = Directory.GetFiles(SolutionFolder, "*.sln").FirstOrDefault();
            SolutionFullName = solutionFile ?? SolutionFolder + "\\" + Path.GetFileName(SolutionFolder) + ".sln";
            Items = new HostItems(this);
            Editor = new HostEditor(this);

            foreach (var projectFile in Directory.GetFiles(SolutionFolder, "*.csproj", SearchOption.AllDirectories).OrderBy(x => x))
            {
                _projects.Add(new HostProject(this, SolutionFolder + "\\" + projectFile.Substring(SolutionFolder.Length + 1).Replace('/', '\\')));
            }

            Dte = CreateDte();
            OutputWindow = new StandIn<IVsOutputWindow>()
                .On("CreatePane", args => { _panes[(string)args[1]] = Pane((string)args[1]); Guids[(Guid)args[0]] = (string)args[1]; return VSConstants.S_OK; })
                .On("GetPane", args =>
                {
                    var guid = (Guid)args[0];
                    var name = Guids.TryGetValue(guid, out var known) ? known : guid == VSConstants.OutputWindowPaneGuid.BuildOutputPane_guid ? "Build" : guid.ToString();
                    args[1] = _panes.TryGetValue(name, out var pane) ? pane : _panes[name] = Pane(name);
                    return VSConstants.S_OK;
                })
                .Object;
            MonitorSelection = new StandIn<IVsMonitorSelection>()
                .On("GetCurrentSelection", args =>
                {
                    args[0] = _selectedProject == null ? IntPtr.Zero : Marshal.GetIUnknownForObject(Hierarchy(_selectedProject));
                    args[1] = _selectedPath == null ? VSConstants.VSITEMID_ROOT : 1u;
                    args[2] = null;
                    args[3] = IntPtr.Zero;
                    return VSConstants.S_OK;
                })
                .Object;
            ActivityLog = new StandIn<IVsActivityLog>()
                .On("LogEntry", args => { Log.WriteLine("[activity log] " + args[2]); return VSConstants.S_OK; })
                .Object;
        }

        public TextWriter Log { get; }
        public string SolutionFolder { get; }
        public string SolutionFullName { get; }
        public string Configuration { get; set; } = "Debug";
        public DTE2 Dte { get; }
        public IVsOutputWindow OutputWindow { get; }
        public IVsMonitorSelection MonitorSelection { get; }
        public IVsActivityLog ActivityLog { get; }

        /// <summary>Opens documents in the editor for Visual Studio's shell utilities.</summary>
        public IVsUIShellOpenDocument OpenDocument => new StandIn<IVsUIShellOpenDocument>(typeof(IVsUIShellOpenDocument3))
            .On("IsDocumentOpen", args => { args[8] = 0; return VSConstants.S_OK; })
            .On("OpenDocumentViaProject", args =>
            {
                Items.Open((string)args[0]);
                args[5] = new StandIn<IVsWindowFrame>().On("Show", a => VSConstants.S_OK).On("SetProperty", a => VSConstants.S_OK).Object;
                return VSConstants.S_OK;
            })
            .Returns("get_NewDocumentState", () => 0u)
            .Object;
        public HostItems Items { get; }
        public HostEditor Editor { get; }

        /// <summary>The SVsServiceProvider that Visual Studio hands to the editor extensions it creates.</summary>
        public IServiceProvider ServiceProvider => new StandIn<IServiceProvider>()
            .On("GetService", args => (Type)args[0] == typeof(DTE) ? Dte : null)
            .Object;
        public IReadOnlyList<HostProject> Projects => _projects;
        public string StatusText { get; private set; }
        public List<string> Output { get; } = new List<string>();
        public List<string> Commands { get; } = new List<string>();
        public List<string> Navigated { get; } = new List<string>();
        private Dictionary<Guid, string> Guids { get; } = new Dictionary<Guid, string>();

        /// <summary>Hands the host's services to a package, as Visual Studio does when it sites it.</summary>
        public void Attach(Package package)
        {
            var container = (IServiceContainer)package;
            container.AddService(typeof(DTE), Dte);
            container.AddService(typeof(SVsOutputWindow), OutputWindow);
            container.AddService(typeof(SVsShellMonitorSelection), MonitorSelection);
            container.AddService(typeof(SVsActivityLog), ActivityLog);
            container.AddService(typeof(SVsUIShellOpenDocument), OpenDocument);

            // ServiceProvider.GlobalProvider needs WPF's ThreadHelper, which Mono lacks: fill the package's cache of the global DTE.
            var dteCache = package.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Static).FirstOrDefault(f => f.FieldType == typeof(DTE2));
            dteCache?.SetValue(null, Dte);
        }

        public HostProject AddWebSite(string folder)
        {
            var project = new HostProject(this, folder.TrimEnd('\\') + "\\", true);
            _projects.Add(project);
            return project;
        }

        /// <summary>Selects a project (path null) or one of its items in Solution Explorer.</summary>
        public void Select(HostProject project, string path = null)
        {
            _selectedProject = project;
            _selectedPath = path;
        }

        public void OpenSolution()
        {
            Log.WriteLine("[solution] opened " + SolutionFullName);
            _opened.ForEach(handler => handler.DynamicInvoke());
        }

        public void CloseSolution()
        {
            Log.WriteLine("[solution] closed");
            _afterClosing.ForEach(handler => handler.DynamicInvoke());
        }

        public void Build(vsBuildAction action, vsBuildScope scope = vsBuildScope.vsBuildScopeSolution)
        {
            foreach (var project in _projects)
            {
                _buildProjConfigBegin.ForEach(handler => handler.DynamicInvoke(project.UniqueName, Configuration, "Any CPU", Configuration));
            }
            Log.WriteLine("[build] " + action + " done");
            _buildDone.ForEach(handler => handler.DynamicInvoke(scope, action));
        }

        private IVsOutputWindowPane Pane(string name)
        {
            return new StandIn<IVsOutputWindowPane>()
                .On("OutputString", args => { Output.Add(name + ": " + ((string)args[0]).TrimEnd()); Log.Write("[" + name + "] " + args[0]); return VSConstants.S_OK; })
                .On("Activate", args => VSConstants.S_OK)
                .On("Clear", args => { Output.RemoveAll(line => line.StartsWith(name + ": ")); return VSConstants.S_OK; })
                .On("Hide", args => VSConstants.S_OK)
                .Object;
        }

        private IVsHierarchy Hierarchy(HostProject project)
        {
            return new StandIn<IVsHierarchy>(typeof(IVsProject))
                .On("GetProperty", args =>
                {
                    args[2] = (uint)args[0] == VSConstants.VSITEMID_ROOT ? (object)project.Project : project.Item(_selectedPath);
                    return VSConstants.S_OK;
                })
                .On("GetMkDocument", args => { args[1] = (uint)args[0] == VSConstants.VSITEMID_ROOT ? project.FullName : _selectedPath; return VSConstants.S_OK; })
                .Object;
        }

        private DTE2 CreateDte()
        {
            var projects = new StandIn<Projects>()
                .Returns("get_Count", () => _projects.Count)
                .Returns("GetEnumerator", () => _projects.Select(p => p.Project).GetEnumerator())
                .Object;
            var solutionBuild = new StandIn<SolutionBuild>()
                .Returns("get_ActiveConfiguration", () => new StandIn<SolutionConfiguration>().Returns("get_Name", () => Configuration).Object)
                .Object;
            var solution = new StandIn<Solution>()
                .Returns("get_FullName", () => SolutionFullName)
                .Returns("get_Projects", () => projects)
                .Returns("get_SolutionBuild", () => solutionBuild)
                .Returns("get_DTE", () => Dte)
                .On("FindProjectItem", args => Items.Item(ProjectOf((string)args[0]), (string)args[0]))
                .Object;
            var statusBar = new StandIn<StatusBar>()
                .Returns("get_Text", () => StatusText)
                .On("set_Text", args => { StatusText = (string)args[0]; Log.WriteLine("[status bar] " + StatusText); return null; })
                .On("Animate", args => null)
                .On("Progress", args => { if ((bool)args[0]) Log.WriteLine("[status bar] " + args[1] + " " + args[2] + "/" + args[3]); return null; })
                .Object;
            var itemOperations = new StandIn<ItemOperations>()
                .On("OpenFile", args => Items.Open((string)args[0]))
                .On("Navigate", args => { Navigated.Add((string)args[0]); Log.WriteLine("[browser] " + args[0]); return null; })
                .Object;
            var solutionEvents = new StandIn<SolutionEvents>()
                .On("add_Opened", args => { _opened.Add((Delegate)args[0]); return null; })
                .On("add_AfterClosing", args => { _afterClosing.Add((Delegate)args[0]); return null; })
                .Object;
            var buildEvents = new StandIn<BuildEvents>()
                .On("add_OnBuildDone", args => { _buildDone.Add((Delegate)args[0]); return null; })
                .On("add_OnBuildProjConfigBegin", args => { _buildProjConfigBegin.Add((Delegate)args[0]); return null; })
                .Object;
            var events = new StandIn<Events2>()
                .Returns("get_SolutionEvents", () => solutionEvents)
                .Returns("get_BuildEvents", () => buildEvents)
                .Object;

            return new StandIn<DTE2>(typeof(DTE))
                .Returns("get_Solution", () => solution)
                .Returns("get_StatusBar", () => statusBar)
                .Returns("get_ItemOperations", () => itemOperations)
                .Returns("get_Events", () => events)
                .Returns("get_ActiveDocument", () => Items.ActivePath == null ? null : Items.Document(Items.ActivePath))
                .Returns("get_ActiveSolutionProjects", () => _selectedProject == null ? new object[0] : new object[] { _selectedProject.Project })
                .On("ExecuteCommand", args => { Commands.Add((string)args[0]); Log.WriteLine("[command] " + args[0]); return null; })
                .Object;
        }

        private HostProject ProjectOf(string path)
        {
            return _projects.Where(p => path.StartsWith(p.Folder, StringComparison.OrdinalIgnoreCase)).OrderByDescending(p => p.Folder.Length).FirstOrDefault()
                   ?? _projects.FirstOrDefault();
        }
    }
}
