// Stand-in for Visual Studio (the host program): the project items of files, and the documents opened in
// the editor. A document holds its text until the item is saved.
using System;
using System.Collections.Generic;
using System.IO;
using EnvDTE;

namespace VisualStudioHost
{
    public class HostItems
    {
        private readonly Host _host;
        private readonly Dictionary<string, string> _openDocuments = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public HostItems(Host host)
        {
            _host = host;
        }

        public List<string> Opened { get; } = new List<string>();

        public List<string> Deleted { get; } = new List<string>();

        public string ActivePath { get; private set; }

        public string TextOf(string path)
        {
            return _openDocuments.TryGetValue(path, out var text) ? text : File.ReadAllText(path);
        }

        /// <summary>Inserts text into an open document, as typing in the editor does.</summary>
        public void Insert(string path, int position, string text)
        {
            _openDocuments[path] = TextOf(path).Insert(position, text);
        }

        public ProjectItem Item(HostProject project, string path)
        {
            var properties = new Dictionary<string, object> { ["FullPath"] = path };
            return new StandIn<ProjectItem>()
                .Returns("get_Name", () => Path.GetFileName(path))
                .Returns("get_Properties", () => HostProject.PropertyBag(properties))
                .Returns("get_ContainingProject", () => project.Project)
                .On("get_FileNames", args => path)
                .On("get_IsOpen", args => _openDocuments.ContainsKey(path))
                .On("Open", args => Open(path))
                .Returns("get_Document", () => Document(path))
                .Returns("get_SubProject", () => null)
                .On("Save", args => { File.WriteAllText(path, TextOf(path)); return null; })
                .On("Delete", args =>
                {
                    Deleted.Add(path);
                    if (File.Exists(path)) File.Delete(path);
                    else if (Directory.Exists(path)) Directory.Delete(path, true);
                    return null;
                })
                .Object;
        }

        public Window Open(string path)
        {
            if (!_openDocuments.ContainsKey(path))
            {
                _openDocuments[path] = File.Exists(path) ? File.ReadAllText(path) : string.Empty;
            }
            Opened.Add(path);
            ActivePath = path;
            _host.Log.WriteLine("[editor] opened " + path);
            return new StandIn<Window>()
                .Returns("get_Document", () => Document(path))
                .On("Activate", args => { ActivePath = path; return null; })
                .Object;
        }

        public Document Document(string path)
        {
            return new StandIn<Document>()
                .Returns("get_FullName", () => path)
                .Returns("get_Selection", () => Selection(path))
                .On("Activate", args => { ActivePath = path; return null; })
                .Object;
        }

        private TextSelection Selection(string path)
        {
            var selected = false;
            return new StandIn<TextSelection>()
                .On("SelectAll", args => selected = true)
                .Returns("get_Text", () => selected ? TextOf(path) : string.Empty)
                .On("Delete", args => { if (selected) _openDocuments[path] = string.Empty; selected = false; return true; })
                .On("Insert", args => { _openDocuments[path] = TextOf(path) + (string)args[0]; return null; })
                .On("MoveToLineAndOffset", args => { _host.Log.WriteLine("[editor] caret at line " + args[0] + ", column " + args[1]); return null; })
                .Object;
        }
    }
}
