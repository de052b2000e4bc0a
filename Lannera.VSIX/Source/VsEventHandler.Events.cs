namespace Lannera.VSIX.Source
{
	public partial class VsEventHandler
	{
		private void InitEvents()
		{
			_dteEvents = (EnvDTE80.Events2)Dte.Events;

			_solutionEvents = _dteEvents.SolutionEvents;
			_solutionEvents.Opened += OnSolutionOpened;
			_solutionEvents.AfterClosing += OnSolutionClosed;

			_buildEvents = _dteEvents.BuildEvents;
			_buildEvents.OnBuildDone += OnBuildDone;
			_buildEvents.OnBuildProjConfigBegin += OnBuildProjConfigBegin;
		}
	}
}
