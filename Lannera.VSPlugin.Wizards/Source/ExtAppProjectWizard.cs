/*
 * Runs a Visual Studio template wizard. Before the project is generated, it shows a modal form; if
 * the user does not confirm, it cleans up and cancels, and otherwise it builds and validates an
 * ExtAppInfo from the template values and the form data. Once generation finishes, it passes that
 * info and an adapter over the new project to the injected template. RunStarted must run before
 * ProjectFinishedGenerating, which reads the stored info.
 */
using System.Collections.Generic;
using System.IO;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Source.Extensions.Templates;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Wizards.Source.Adapters;
using Lannera.VSPlugin.Wizards.Source.UI;
using Lannera.VSPlugin.Wizards.Source.Utils;
using EnvDTE;
using Microsoft.VisualStudio.TemplateWizard;

namespace Lannera.VSPlugin.Wizards.Source
{
	public class ExtAppProjectWizard : IWizard
	{
		#region Properties

		[Inject]
		private IKeyValueStore _keyValueStore { get; set; }
		/// <summary>
		/// Set by RunStarted and read by ProjectFinishedGenerating, so it stays null until
		/// RunStarted succeeds.
		/// </summary>
		private ExtAppInfo _extAppInfo;
		[Inject]
		private ExtAppProjectTemplate _template { get; set; }

		#endregion


		#region Public Methods and Operators

		public void BeforeOpeningFile(ProjectItem projectItem) {}

		public void ProjectFinishedGenerating(Project project)
		{
			_template.Start(_extAppInfo, new ProjectAdapter(project));
		}

		public void ProjectItemFinishedGenerating(ProjectItem projectItem) {}

		public void RunFinished() {}

		public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams)
		{
			var destDirPath = replacementsDictionary["$destinationdirectory$"];
			var solutionDirPath = replacementsDictionary["$solutiondirectory$"];
			var targetLocationDirPath = Path.Combine(destDirPath, "Lannera");
			var form = new AppWizardForm(targetLocationDirPath);
			var dialogResult = form.ShowModal();
			// Only true proceeds, so a null dialog result also counts as a cancel.
			if (dialogResult != true)
			{
				WizardUtils.CleanCancelledProject(destDirPath, solutionDirPath);
				// Visual Studio treats this exception as a request to abandon generation.
				throw new WizardBackoutException();
			}

			_extAppInfo = new ExtAppInfo
			{
				ProjectName = replacementsDictionary["$projectname$"],
				TargetLocation = targetLocationDirPath,
				ProjectLocation = destDirPath,
				SolutionLocation = solutionDirPath
			};

			// The form's values are applied onto the base info, and the returned object replaces
			// the stored one.
			_extAppInfo = form.ViewModel.GetFormData(_extAppInfo);
			_extAppInfo.Validate();
		}

		public bool ShouldAddProjectItem(string filePath)
		{
			// No template item is filtered out.
			return true;
		}

		#endregion
	}
}
