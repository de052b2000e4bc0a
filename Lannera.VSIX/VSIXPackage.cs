#region Using Directives

using EnvDTE;

using EnvDTE80;

using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

using Lannera.VSIX.Source;
using Lannera.VSIX.Source.Infrastructure;
using Lannera.VSIX.Source.Menus;
using Lannera.VSIX.UI.Options;
using Lannera.VSIX.UI.ToolWindow;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.Views;
using Lannera.VSPlugin.Core.Source.Aspects;
using System;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;

#endregion Using Directives

namespace Lannera.VSIX
{
    /// <summary>
    /// VSIXPackage is the class that defines the metadata involved in the extension of the Visual Studio.
    /// </summary>
    /// <remarks>
    /// The minimum requirement for a class to be considered a valid package for Visual Studio
    /// is to implement the IVsPackage interface and register itself with the shell.
    /// This package uses the helper classes defined inside the Managed Package Framework (MPF)
    /// to do it:
    /// it derives from the Package class that provides the implementation of the
    /// IVsPackage interface and uses the registration attributes defined in the framework to
    /// register
    /// itself and its components with the shell. These attributes tell the pkgdef creation utility what data to put
    /// into
    /// .pkgdef file.
    /// </remarks>
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [InstalledProductRegistration("#1110", "#1112", "1.0", IconResourceID = 1400)] // Info on this package for Help/About
    [ProvideAutoLoad(UIContextGuids80.SolutionExists)]
    [ProvideAutoLoad(UIContextGuids80.NoSolution)]
    [Guid("7a469fde-da3b-454e-a25a-c3aca40d653c")]
    [ProvideOptionPageAttribute(typeof(GeneralOptionsPage), "Lannera", "General", 0, 0, true)]
    [ProvideOptionPageAttribute(typeof(CmdOptionsPage), "Lannera", "Cmd", 0, 0, true)]
    [ProvideToolWindow(typeof(AppWatchWindow))]
    [SuppressMessage(
        "StyleCop.CSharp.DocumentationRules",
        "SA1650:ElementDocumentationMustBeSpelledCorrectly",
        Justification = "pkgdef, VS and vsixmanifest are valid VS terms")]
    [ProvideMenuResource("Menus.ctmenu", 1)]
    public sealed class VSIXPackage : Package
    {
        #region Fields

        private readonly ILogger _logger;

        private readonly ILogger _mixpanel;

        private static DTE2 _dte;

        #endregion Fields

        #region Static block

        /// <summary>
        /// Static constructor for the package.
        /// Responsibilities:
        /// 1. Bind the resolution event with the current domain.
        /// </summary>
        static VSIXPackage()
        {
            // Bind the assembly resolving event
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
        }

        #endregion Static block

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VSIXPackage"/> class.
        /// </summary>
        public VSIXPackage()
        {
            // Let's expose our this instance for windows that are created in this package.
            Instance = this;

            // bootstrap all services, so that other packages can request for them
            LoggerBootstrap.Configure();
            ContainerBootstrap.Configure();

            _logger = _loggerProvider.GetLogger(GetType());
            _mixpanel = _loggerProvider.GetLogger("Mixpanel");
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Keeps the instance of the <see cref="VSIXPackage"/> class.
        /// This property can be used for an internal many packages and windows references.
        /// </summary>
        public static VSIXPackage Instance { get; private set; }

        /// <summary>
        /// Gets the current dte as <see cref="DTE2"/>
        /// </summary>
        /// <value>The DTE as <see cref="DTE2"/>.</value>
        public static DTE2 Dte
        {
            get
            {
                return _dte ?? (_dte = ServiceProvider.GlobalProvider.GetService(typeof(DTE)) as DTE2);
            }
        }

        /// <summary>
        /// Gets the name of the current file (the full path).
        /// </summary>
        /// <value>The current file name.</value>
        public static string CurrentFileName
        {
            get
            {
                return Dte.ActiveDocument.FullName;
            }
        }

        #endregion Properties

        #region Methods Implementations

        /// <summary>
        /// Initialization of the package; this method is called right after the package is sited, so this is the place
        /// where you can put all the initialization code that rely on services provided by VisualStudio
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            try
            {
                // check for license
                if (_licenseService.HasExpired(true) && !_licenseService.IsStrictlyTrial())
                {
                    _licenseView.ShowActivation();
                }
                else if (!_licenseService.IsValid() && !_licenseService.IsStrictlyTrial())
                {
                    _licenseView.ShowRegistration();
                }

                if (!_licenseService.IsValid() || _licenseService.HasExpired(true))
                {
                    return;
                }

                // Track the start up
                _mixpanel.Info("Startup");

                // Load the commands on the menu command service which will execute either on the top level menu,
                // solution, or project commands
                SolutionCommands.Initialize(this);

                // Load the Help commands on the menu command service which will execute the 'Lannera Help'
                // and 'About SeltaVio Extension' menu commands.
                LanneraHelpCommands.Initialize(this);

                // Load the commands - but now within a 'ContextMenu' of the project commands
                ProjectCommands.Initialize(this);

                // Load the current application commands in the context menus of the application
                ApplicationCommands.Initialize(this);

                // App Watch Window holder icon and context menu.
                AppWatchWindowCommands.Initialize(this);

                // Load the context menu for each name.js item in Solution Explorer and provide intellisense on it.
                ProjectItemCommands.Initialize(this);

                // Handles all VS events e.g Project/Item rename, delete, etc... 
                VsEventHandler.Initialize(this);
            }
            catch (Exception exception)
            {
                _logger.Error("Exception", exception);
                throw;
            }
        }

        /// <summary>
        /// Performs the dispose of all the resources.
        /// </summary>
        /// <param name="disposing">Determines whether a managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            _parserService.StopParser();

            base.Dispose(disposing);
        }

        #endregion Methods Implementations

        #region Methods

        /// <summary>
        /// Performs all custom assemblies resolutions.
        /// Currently resolves the Microsoft.VisualStudio.JSLS assemblies of the required version.
        /// </summary>
        /// <param name="sender">Determines the sender</param>
        /// <param name="args">Determines an assembly resolving args</param>
        /// <returns>The new reflection assembly instance if the assembly is resolved, null otherwise.</returns>
        private static System.Reflection.Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            var parts = args.Name.Split(new[] { ", ", "," }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return null;
            }

            var assemblyName = parts[0];
            var version = string.Empty;
            var culture = "neutral";
            var token = "b03f5f7f11d50a3a";

            // Naive version of splitting but Version can not contains comma,
            // right? right??????
            for (var i = 1; i < parts.Length; i++)
            {
                if (parts[i].StartsWith("Version=", StringComparison.CurrentCultureIgnoreCase))
                {
                    version = parts[i].Substring(8);
                }
                else if (parts[i].StartsWith("Culture=", StringComparison.CurrentCultureIgnoreCase))
                {
                    culture = parts[i].Substring(8);
                }
                else if (parts[i].StartsWith("PublicKeyToken=", StringComparison.CurrentCultureIgnoreCase))
                {
                    token = parts[i].Substring(15);
                }
            }

            if (assemblyName.Equals("Microsoft.VisualStudio.JSLS", StringComparison.CurrentCultureIgnoreCase) &&
                version.Equals("12.0.0.0"))
            {
                return System.Reflection.Assembly.Load($"{assemblyName}, Version=14.0.0.0, Culture={culture}, PublicKeyToken={token}");
            }

            return null;
        }

        #endregion Methods

        #region Properties

        [Inject]
        private ILicenseService _licenseService
        {
            get;
            set;
        }

        [Inject]
        private IParserService _parserService
        {
            get;
            set;
        }

        [Inject]
        private IKeyValueStore _keyValueStore
        {
            get;
            set;
        }

        [Inject]
        private ILoggerProvider _loggerProvider
        {
            get;
            set;
        }

        [Inject]
        private ILicenseView _licenseView
        {
            get;
            set;
        }

        #endregion Properties
    }
}
