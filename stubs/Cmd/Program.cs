// Stand-in for Lannera Cmd (the maker's command-line tool, not served): the commands the plug-in runs,
// doing their work on the file system: generate app, workspace and package; app build, refresh and watch.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;

internal static class Program
{
    private static readonly string[] PackageTypes = { "code", "theme", "locale" };
    private static readonly string[] BuildTypes = { "production", "development", "testing", "native", "package" };

    private static int Main(string[] arguments)
    {
        var args = arguments.ToList();
        Console.WriteLine("Lannera Cmd v6.5.0");
        try
        {
            var sdk = TakeValue(args, "-sdk");
            var command = string.Join(" ", args.Take(2));
            var rest = args.Skip(2).ToList();
            switch (command)
            {
                case "generate app": return GenerateApp(sdk, rest);
                case "generate workspace": return GenerateWorkspace(sdk, rest);
                case "generate package": return GeneratePackage(rest);
                case "app build": return Build(rest.FirstOrDefault() ?? "production");
                case "app refresh": return Refresh();
                case "app watch": return Watch(rest.Contains("--inspector"), rest.Contains("--fashion"));
                default: return Fail("unknown command: " + string.Join(" ", arguments));
            }
        }
        catch (Exception exception)
        {
            return Fail(exception.Message);
        }
    }

    private static int GenerateApp(string sdk, List<string> args)
    {
        var theme = TakePrefixed(args, "--theme-name=");
        var toolkit = args.Remove("--classic") ? "classic" : args.Remove("--modern") ? "modern" : null;
        if (args.Count != 2) return Fail("usage: -sdk <sdk> generate app [--theme-name=T] [--classic|--modern] Name Target");
        var framework = ReadSdk(sdk);
        var name = args[0];
        var target = args[1];
        if (File.Exists(Path.Combine(target, "app.json"))) return Fail("an application already exists at " + target);

        Info("Generating app " + name + " from " + framework["name"] + " " + framework["version"] + " into " + target);
        Write(target, "app.json", new JObject(new JProperty("name", name), new JProperty("framework", (string)framework["name"]),
            new JProperty("toolkit", toolkit ?? "universal"), new JProperty("theme", theme ?? string.Empty), new JProperty("requires", new JArray())).ToString());
        Write(target, "app.js", "Ext.application({\n    name: '" + name + "',\n    extend: '" + name + ".Application',\n    mainView: '" + name + ".view.main.Main'\n});\n");
        Write(target, "index.html", "<!DOCTYPE html>\n<html>\n<head><title>" + name + "</title><script src=\"bootstrap.js\"></script></head>\n<body></body>\n</html>\n");
        Write(target, Path.Combine("app", "Application.js"), "Ext.define('" + name + ".Application', {\n    extend: 'Ext.app.Application',\n    name: '" + name + "'\n});\n");
        foreach (var viewFolder in toolkit == null ? new[] { Path.Combine("classic", "src", "view"), Path.Combine("modern", "src", "view") } : new[] { Path.Combine("app", "view") })
        {
            Write(target, Path.Combine(viewFolder, "main", "Main.js"), "Ext.define('" + name + ".view.main.Main', {\n    extend: 'Ext.panel.Panel',\n    xtype: 'app-main',\n    title: '" + name + "'\n});\n");
        }
        Directory.CreateDirectory(Path.Combine(target, "sass", "src"));
        Info("Application " + name + " generated");
        return 0;
    }

    private static int GenerateWorkspace(string sdk, List<string> args)
    {
        if (args.Count != 1) return Fail("usage: [-sdk <sdk>] generate workspace Target");
        var target = args[0];
        var workspace = new JObject(new JProperty("packages", new JObject(new JProperty("dir", "${workspace.dir}/packages/local,${workspace.dir}/packages"))));
        if (sdk != null)
        {
            var framework = (string)ReadSdk(sdk)["name"];
            workspace.Add("frameworks", new JObject(new JProperty(framework, framework)));
            Info("Copying " + framework + " framework into the workspace");
            Copy(sdk, Path.Combine(target, framework));
        }
        Write(target, "workspace.json", workspace.ToString());
        Directory.CreateDirectory(Path.Combine(target, "packages", "local"));
        Info("Workspace generated at " + target);
        return 0;
    }

    private static int GeneratePackage(List<string> args)
    {
        var type = TakeValue(args, "--type");
        var name = TakeValue(args, "--name");
        var root = Directory.GetCurrentDirectory();
        if (!File.Exists(Path.Combine(root, "app.json")) && !File.Exists(Path.Combine(root, "workspace.json")))
            return Fail("generate package must run in an application or a workspace");
        if (!PackageTypes.Contains(type)) return Fail("unknown package type '" + type + "', expected one of " + string.Join(", ", PackageTypes));
        if (string.IsNullOrEmpty(name)) return Fail("--name is required");

        var folder = Path.Combine(root, "packages", "local", name);
        if (Directory.Exists(folder)) return Fail("package " + name + " already exists");
        Write(folder, "package.json", new JObject(new JProperty("name", name), new JProperty("type", type), new JProperty("version", "1.0.0")).ToString());
        Directory.CreateDirectory(Path.Combine(folder, "src"));
        Directory.CreateDirectory(Path.Combine(folder, "sass"));
        Info("Package " + name + " (" + type + ") generated");
        return 0;
    }

    private static int Build(string type)
    {
        if (!BuildTypes.Contains(type)) return Fail("unknown build type '" + type + "'");
        var app = ReadApp();
        var output = Path.Combine(Directory.GetCurrentDirectory(), "build", type, (string)app["name"]);
        Info("Building " + app["name"] + " (" + type + ")");
        BuildInto(output);
        Info("Build written to " + output);
        return 0;
    }

    private static int Refresh()
    {
        var app = ReadApp();
        var classes = Sources(Directory.GetCurrentDirectory()).Select(f => Path.GetFileNameWithoutExtension(f)).ToList();
        Write(Directory.GetCurrentDirectory(), "bootstrap.json", new JObject(new JProperty("name", (string)app["name"]), new JProperty("classes", new JArray(classes))).ToString());
        Info("Refreshed bootstrap of " + app["name"] + ": " + classes.Count + " source files");
        return 0;
    }

    private static int Watch(bool inspector, bool fashion)
    {
        var app = ReadApp();
        var root = Directory.GetCurrentDirectory();
        var output = Path.Combine(root, "build", "development", (string)app["name"]);
        var stop = new ManualResetEvent(false);
        Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };

        Info("Starting app watch of " + app["name"] + (inspector ? " with inspector" : string.Empty) + (fashion ? " with fashion" : string.Empty));
        BuildInto(output);
        using (var watcher = new FileSystemWatcher(root) { IncludeSubdirectories = true })
        {
            FileSystemEventHandler changed = (sender, e) =>
            {
                if (e.FullPath.StartsWith(Path.Combine(root, "build"))) return;
                if (!e.FullPath.EndsWith(".js") && !e.FullPath.EndsWith(".scss")) return;
                Info("Rebuilding after change of " + e.FullPath.Substring(root.Length + 1));
                BuildInto(output);
            };
            watcher.Changed += changed;
            watcher.Created += changed;
            watcher.EnableRaisingEvents = true;
            Info("Waiting for changes...");
            stop.WaitOne();
        }
        Info("App watch stopped");
        return 0;
    }

    private static void BuildInto(string output)
    {
        var root = Directory.GetCurrentDirectory();
        var script = string.Join("\n", new[] { Path.Combine(root, "app.js") }.Concat(Sources(root)).Select(File.ReadAllText));
        Write(output, "app.js", script);
        File.Copy(Path.Combine(root, "index.html"), Path.Combine(output, "index.html"), true);
    }

    private static IEnumerable<string> Sources(string root)
    {
        return Directory.GetFiles(root, "*.js", SearchOption.AllDirectories)
            .Where(f => !f.StartsWith(Path.Combine(root, "build")) && !f.StartsWith(Path.Combine(root, "packages")) && Path.GetFileName(f) != "app.js")
            .OrderBy(f => f, StringComparer.Ordinal);
    }

    private static JObject ReadApp()
    {
        var appJson = Path.Combine(Directory.GetCurrentDirectory(), "app.json");
        if (!File.Exists(appJson)) throw new InvalidOperationException("no application in " + Directory.GetCurrentDirectory());
        return JObject.Parse(File.ReadAllText(appJson));
    }

    private static JObject ReadSdk(string sdk)
    {
        if (sdk == null) throw new InvalidOperationException("-sdk is required");
        var packageJson = Path.Combine(sdk, "package.json");
        if (!File.Exists(Path.Combine(sdk, "cmd", "lannera.cfg")) || !File.Exists(packageJson)) throw new InvalidOperationException("not an SDK: " + sdk);
        return JObject.Parse(File.ReadAllText(packageJson));
    }

    private static void Copy(string source, string destination)
    {
        foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            var target = Path.Combine(destination, file.Substring(source.TrimEnd('/', '\\').Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target, true);
        }
    }

    private static void Write(string folder, string relative, string content)
    {
        var path = Path.Combine(folder, relative);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, content);
    }

    private static string TakeValue(List<string> args, string option)
    {
        var index = args.IndexOf(option);
        if (index < 0 || index + 1 >= args.Count) return null;
        var value = args[index + 1];
        args.RemoveRange(index, 2);
        return value;
    }

    private static string TakePrefixed(List<string> args, string prefix)
    {
        var arg = args.FirstOrDefault(a => a.StartsWith(prefix));
        if (arg == null) return null;
        args.Remove(arg);
        return arg.Substring(prefix.Length);
    }

    private static void Info(string message)
    {
        Console.WriteLine("[INF] " + message);
    }

    private static int Fail(string message)
    {
        Console.Error.WriteLine("[ERR] " + message);
        Console.WriteLine("[ERR] " + message);
        return 1;
    }
}
