using System;
using System.IO;
using CommonServiceLocator;
using Lannera.VSIX;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Source;
using VisualStudioHost;

namespace Lannera.Tests
{
    /// <summary>
    /// The plug-in loaded by the Visual Studio stand-in over a temporary solution with one web project;
    /// the Cmd stand-in (lannera.exe) and the Ext JS SDK stand-in sit beside the tests.
    /// </summary>
    public sealed class PluginHost : IDisposable
    {
        public const string EmptyProject = "<Project ToolsVersion=\"15.0\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">\n</Project>\n";

        public PluginHost()
        {
            Folder = new TempFolder();
            Folder.Write("Web\\Web.csproj", EmptyProject);
            Log = new StringWriter();
            Host = new Host(Folder.Path, Log);
            Package = new VSIXPackage();
            Host.Attach(Package);
            Store = Get<IKeyValueStore>();
            Store.SetValue("CmdLocation", CmdLocation);
            Store.SetValue("SdkLocation", SdkLocation);
        }

        public static string CmdLocation => Constants.WorkingDirectory;

        public static string SdkLocation => Constants.WorkingDirectory + "\\ExtSdk";

        public TempFolder Folder { get; }
        public StringWriter Log { get; }
        public Host Host { get; }
        public VSIXPackage Package { get; }
        public IKeyValueStore Store { get; }
        public HostProject Project => Host.Projects[0];
        public string ProjectFolder => Folder.Combine("Web");

        public T Get<T>() => ServiceLocator.Current.GetInstance<T>();

        public void Dispose()
        {
            Get<ILanneraCommand>().StopAllAppWatches();
            var parser = Get<IParserService>();
            if (parser.IsStarted)
            {
                // the parser starts watching its status file some time after it appears: let it, before the folder goes
                Wait.For(() => File.Exists(Folder.Combine(".lannera", "temp", ".ide", "status.json")));
                System.Threading.Thread.Sleep(1000);
            }
            parser.StopParser();
            Folder.Dispose();
        }
    }
}
