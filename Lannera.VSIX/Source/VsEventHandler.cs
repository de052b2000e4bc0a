/*
 * Reacts to Visual Studio solution and build events through a singleton tied to the package,
 * reading the DTE from that package and passing work to injected services. Opening a solution
 * checks every project for external SDKs, then starts the parser and file monitor if any project
 * has Lannera nature. Closing stops the monitor, the app watches and the parser, then flushes
 * buffered loggers. A Rebuild All sends the Lannera-nature projects to the build service.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Microsoft.VisualStudio.Shell.Interop;
using Lannera.VSIX.Source.Adapters;
using Lannera.VSIX.Source.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Source.Domain;
using Lannera.VSPlugin.Core.Source.Utils;
using Lannera.VSPlugin.Core.Source.Aspects;
using ServiceProvider = Microsoft.VisualStudio.Shell.ServiceProvider;

namespace Lannera.VSIX.Source
{
	using EnvDTE;

	using Microsoft.VisualStudio.Shell;
	using SolutionConfiguration = Lannera.VSPlugin.Core.Source.Domain.SolutionConfiguration;

	public partial class VsEventHandler
	{

		#region Fields

		private readonly Microsoft.VisualStudio.Shell.Package _package;
		private EnvDTE80.Events2 _dteEvents;
		private EnvDTE.SolutionEvents _solutionEvents;
		private EnvDTE.BuildEvents _buildEvents;

		#endregion Fields

		#region Singleton

		public static VsEventHandler Instance { get; private set; }

		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public static void Initialize(Package package)
		{
			// Each call replaces Instance with a new handler.
			Instance = new VsEventHandler(package);
		}

		#endregion Singleton

		#region Dependencies

		[Inject]
		private IParserService _parserService { get;  set; }

		[Inject]
		private IExtService _extService { get;  set; }

		[Inject]
		private IFileMonitor _fileMonitor { get;  set; }

		[Inject]
		private ILanneraCommand _lanneraCommand { get;  set; }

		[Inject]
		private IBuildService _buildService { get;  set; }

		[Inject]
		private IPublishingProfileBuilder _publishingProfileBuilder { get;  set; }

		[Inject]
		private ISolution _solution { get;  set; }

		#endregion Dependencies

		#region DTE Props

		private System.IServiceProvider ServiceProvider
		{
			get { return _package; }
		}

		private EnvDTE80.DTE2 Dte
		{
			// Resolved from the package on every access; yields null if the service is not a DTE2.
			get { return ServiceProvider.GetService(typeof(EnvDTE.DTE)) as EnvDTE80.DTE2; }
		}

		#endregion DTE Props

		#region Private Ctor

		[SuppressMessage("Microsoft.Performance","CA1804:RemoveUnusedLocals",MessageId="guid")]
		private VsEventHandler(Package package)
		{
			if (package == null)
			{
				throw new ArgumentNullException("package");
			}
			_package = package;

			// Runs after _package is set, because the Dte property reads through it.
			InitEvents();
		}

		#endregion

		#region Dte Events

		private async void OnBuildDone(vsBuildScope scope, vsBuildAction action)
		{
			if (action == vsBuildAction.vsBuildActionRebuildAll)
			{
				// Solution scope takes every project; any other scope takes only the active ones.
				var projects = (scope == vsBuildScope.vsBuildScopeSolution) ?
					_solution.Projects :
					_solution.ActiveProjects;

				// Release maps to Production; every other configuration maps to Development.
				await _buildService.BuildAsync(projects.Where(x => x.IsLanneraNature), _solution.Configuration == SolutionConfiguration.Release ? BuildType.Production : BuildType.Development);
			}
		}

		private void OnBuildProjConfigBegin(string project, string projectconfig, string platform, string solutionconfig)
		{
			var currentProj = _solution.GetProjectByName(project);
			// A project name not found in the solution builds no profile.
			if (currentProj != null)
				_publishingProfileBuilder.BuildProfile(currentProj);
		}

		private void OnSolutionClosed()
		{
			_fileMonitor.Close();
			_lanneraCommand.StopAllAppWatches();
			_parserService.StopParser();
			// Flushed last, so messages logged while shutting down the services are included.
			LoggerBootstrap.FlushBufferingLoggers();
		}

		private void OnSolutionOpened()
		{
			if (StringUtils.IsNullOrEmpty(_solution.FullName))
			{
				// An empty FullName means the solution has no saved path yet.
				Dte.ExecuteCommand("File.SaveAll", "");
			}

			ConfigureExternalSdks();
			if (_solution.Projects.Any(project => project.IsLanneraNature))
			{
				_parserService.StartParser(_solution.SolutionFolder);
				_fileMonitor.Initialize(_solution.SolutionFolder, true);
			}
		}

		private void ConfigureExternalSdks()
		{
			// Walks the projects of DTE's own solution, each checked against the solution folder.
			foreach (var proj in Dte.Solution.Adapt().Projects)
				_extService.CheckForExternalLanneraProject(_solution.SolutionFolder, proj);
		}

		#endregion Dte Events
	}
}
