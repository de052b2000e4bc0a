using System;
using System.ComponentModel.Design;
using System.Reflection;
using CommonServiceLocator;
using Lannera.VSIX;
using Lannera.VSPlugin.Core.Contracts.Services;
using VisualStudioHost;

/// <summary>
/// Does Visual Studio's part: services for the solution folder named on the command line, the package
/// created and initialized as Visual Studio loads it; prints what happens.
/// </summary>
internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.WriteLine("usage: Start.exe <solution folder>");
            return 2;
        }

        var host = new Host(args[0]);
        Console.WriteLine("Visual Studio stand-in: solution " + host.SolutionFullName + ", " + host.Projects.Count + " project(s)");

        var package = new VSIXPackage();
        host.Attach(package);
        Console.WriteLine("package created; log at " + System.IO.Path.Combine(Lannera.VSPlugin.Core.Source.Constants.WorkingDirectory, "Logs"));

        var licence = ServiceLocator.Current.GetInstance<ILicenseService>();
        Console.WriteLine("licence: valid " + licence.IsValid() + ", trial " + licence.IsTrial() + ", expired " + licence.HasExpired() + ", user " + (licence.GetLicenseUser() ?? "none"));

        try
        {
            typeof(VSIXPackage).GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(package, null);
            Console.WriteLine("package initialized");
        }
        catch (TargetInvocationException exception) when (exception.GetBaseException().Message.Contains("PresentationFramework"))
        {
            Console.WriteLine("the licence check stopped the package: no valid licence, so it asked for registration;");
            Console.WriteLine("the registration window is WPF, which cannot open here (" + exception.GetBaseException().Message + ")");
        }

        var commands = (IMenuCommandService)((IServiceProvider)package).GetService(typeof(IMenuCommandService));
        var solutionCommands = (Guid)typeof(VSIXPackage).Assembly.GetType("Lannera.VSIX.Source.Menus.SolutionCommands").GetField("CommandSet").GetValue(null);
        var registered = commands.FindCommand(new CommandID(solutionCommands, 0x100)) != null;
        Console.WriteLine("menu commands registered: " + (registered ? "yes" : "none"));
        return 0;
    }
}
