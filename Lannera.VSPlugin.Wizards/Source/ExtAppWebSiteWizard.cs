/*
 * Runs a Visual Studio project-template wizard for a web site. RunStarted shows a modal form, puts
 * the project's names and paths plus the form's data into an ExtAppInfo, and validates it.
 * ProjectFinishedGenerating later passes that ExtAppInfo and the new project to a template, then
 * refreshes the web site. The key-value store and the template are read through PostSharp location
 * interception, so their values come from the injection aspects' OnGetValue. Both wizard steps
 * hand any exception to a logging aspect, whose FlowBehavior decides whether it is swallowed or
 * rethrown; RunStarted must finish before ProjectFinishedGenerating, which reads _extAppInfo.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using EnvDTE;
using Microsoft.VisualStudio.TemplateWizard;
using PostSharp.Aspects;
using PostSharp.Aspects.Internals;
using PostSharp.ImplementationDetails_f2fdf4c0;
using PostSharp.Reflection;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Extensions.Templates;
using Lannera.VSPlugin.Wizards.Source.Adapters;
using Lannera.VSPlugin.Wizards.Source.Utils;
using Lannera.VSPlugin.Wizards.Source.UI;

namespace Lannera.VSPlugin.Wizards.Source
{
	public class ExtAppWebSiteWizard : IWizard
	{
		private const long KeyValueStoreDeclarationId = -937324041951641598L;

		private const long TemplateDeclarationId = -937324041951641597L;

		/// <summary>
		/// Filled in RunStarted and read in ProjectFinishedGenerating; it stays null if the user
		/// cancels the form.
		/// </summary>
		private ExtAppInfo _extAppInfo;

		private DTE _dte;

		private IKeyValueStore _keyValueStoreField;

		private ExtAppWebSiteTemplate _templateField;

		static ExtAppWebSiteWizard()
		{
			ExtAppWebSiteWizardAspects.Initialize();
		}

		public ExtAppWebSiteWizard()
		{
		}

		/// <summary>
		/// The getter builds interception args tied to this instance and returns whatever the
		/// injection aspect leaves in TypedValue; the setter writes the backing field directly,
		/// bypassing the aspect.
		/// </summary>
		private IKeyValueStore _keyValueStore
		{
			[DebuggerNonUserCode]
			get
			{
				var args = new LocationInterceptionArgsImpl<IKeyValueStore>(this, Arguments.Empty);
				args.DeclarationIdentifier = new DeclarationIdentifier(KeyValueStoreDeclarationId);
				args.Location = ExtAppWebSiteWizardAspects.KeyValueStoreSetterLocation;
				args.TypedBinding = KeyValueStoreBinding.singleton;
				// The aspect can read the backing field through KeyValueStoreBinding or supply a
				// value of its own; the getter returns TypedValue either way.
				ExtAppWebSiteWizardAspects.KeyValueStoreInjection.OnGetValue(args);
				return args.TypedValue;
			}
			[DebuggerNonUserCode]
			set
			{
				_keyValueStoreField = value;
			}
		}

		private ExtAppWebSiteTemplate _template
		{
			[DebuggerNonUserCode]
			get
			{
				var args = new LocationInterceptionArgsImpl<ExtAppWebSiteTemplate>(this, Arguments.Empty);
				args.DeclarationIdentifier = new DeclarationIdentifier(TemplateDeclarationId);
				args.Location = ExtAppWebSiteWizardAspects.TemplateSetterLocation;
				args.TypedBinding = TemplateBinding.singleton;
				ExtAppWebSiteWizardAspects.TemplateInjection.OnGetValue(args);
				return args.TypedValue;
			}
			[DebuggerNonUserCode]
			set
			{
				_templateField = value;
			}
		}

		public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams)
		{
			try
			{
				// The license check runs before any dialog is shown.
				ExtAppWebSiteWizardAspects.RunStartedCheckLicense.OnEntry(null);
				string destinationDirectory = replacementsDictionary["$destinationdirectory$"];
				string solutionDir = replacementsDictionary["$solutiondirectory$"];
				AppWizardForm form = new AppWizardForm(destinationDirectory);
				bool? result = form.ShowModal();
				// A null result from the form counts as a cancel, the same as false.
				if (result != true)
				{
					// Removes what was already created for the cancelled project, then
					// WizardBackoutException tells Visual Studio to stop generating it.
					WizardUtils.CleanCancelledProject(destinationDirectory, solutionDir);
					throw new WizardBackoutException();
				}
				_extAppInfo = new ExtAppInfo();
				_extAppInfo.ProjectName = replacementsDictionary["$projectname$"];
				_extAppInfo.TargetLocation = replacementsDictionary["$destinationdirectory$"];
				_extAppInfo.ProjectLocation = destinationDirectory;
				_extAppInfo.SolutionLocation = solutionDir;
				// GetFormData receives the partly filled object, and its return value replaces it,
				// so the form's data is added on top of the names and paths set above.
				_extAppInfo = form.ViewModel.GetFormData(_extAppInfo);
				_extAppInfo.Validate();
			}
			catch (Exception exception)
			{
				var args = new MethodExecutionArgs(null, null);
				args.Exception = exception;
				ExtAppWebSiteWizardAspects.RunStartedLogExceptions.OnException(args);
				// Continue and Return swallow the exception and end the method. ThrowException
				// throws whatever exception the aspect left in args. Any other behavior rethrows
				// the original exception with its stack trace. WizardBackoutException from a
				// cancel also passes through here.
				switch (args.FlowBehavior)
				{
				case FlowBehavior.Continue:
				case FlowBehavior.Return:
					args.Exception = null;
					return;
				case FlowBehavior.ThrowException:
					throw args.Exception;
				default:
					throw;
				}
			}
		}

		public void ProjectFinishedGenerating(global::EnvDTE.Project project)
		{
			try
			{
				MethodExecutionArgs args = new MethodExecutionArgs(null, null);
				// Each read of _template goes through the injection aspect rather than the field.
				_template.Start(_extAppInfo, new ProjectAdapter(project));
				// Treats the project's automation object as a VSWebSite and refreshes it after the
				// template has written into the project.
				VsWebSite.VSWebSite webSite = project.Object as VsWebSite.VSWebSite;
				webSite.Refresh();
				// The success hook is reached only when both the template run and the refresh
				// return without throwing.
				ExtAppWebSiteWizardAspects.ProjectFinishedMixpanel.OnSuccess(args);
			}
			catch (Exception exception)
			{
				var args = new MethodExecutionArgs(null, null);
				args.Exception = exception;
				ExtAppWebSiteWizardAspects.ProjectFinishedLogExceptions.OnException(args);
				switch (args.FlowBehavior)
				{
				case FlowBehavior.Continue:
				case FlowBehavior.Return:
					args.Exception = null;
					return;
				case FlowBehavior.ThrowException:
					throw args.Exception;
				default:
					throw;
				}
			}
		}

		/// <summary>
		/// Every item in the template is added.
		/// </summary>
		public bool ShouldAddProjectItem(string filePath)
		{
			return true;
		}

		public void BeforeOpeningFile(ProjectItem projectItem)
		{
		}

		public void ProjectItemFinishedGenerating(ProjectItem projectItem)
		{
		}

		public void RunFinished()
		{
		}

		/// <summary>
		/// Lets the injection aspect read and write _keyValueStoreField on a given wizard instance;
		/// one shared instance serves every wizard because it holds no per-wizard state.
		/// </summary>
		private sealed class KeyValueStoreBinding : LocationBinding<IKeyValueStore>
		{
			public static KeyValueStoreBinding singleton = new KeyValueStoreBinding();

			[DebuggerNonUserCode]
			private KeyValueStoreBinding()
			{
			}

			public override DeclarationIdentifier DeclarationIdentifier
			{
				get
				{
					return new DeclarationIdentifier(KeyValueStoreDeclarationId);
				}
			}

			public override LocationInfo LocationInfo
			{
				get
				{
					return ExtAppWebSiteWizardAspects.KeyValueStoreLocation;
				}
			}

			/// <summary>
			/// The instance must be an ExtAppWebSiteWizard, or the cast throws
			/// InvalidCastException.
			/// </summary>
			public override IKeyValueStore GetValue(ref object instance, Arguments index, object aspectArgs)
			{
				return ((ExtAppWebSiteWizard)instance)._keyValueStoreField;
			}

			public override void SetValue(ref object instance, Arguments index, IKeyValueStore value, object aspectArgs)
			{
				((ExtAppWebSiteWizard)instance)._keyValueStoreField = value;
			}
		}

		/// <summary>
		/// Plays the same role as KeyValueStoreBinding, but for _templateField.
		/// </summary>
		private sealed class TemplateBinding : LocationBinding<ExtAppWebSiteTemplate>
		{
			public static TemplateBinding singleton = new TemplateBinding();

			[DebuggerNonUserCode]
			private TemplateBinding()
			{
			}

			public override DeclarationIdentifier DeclarationIdentifier
			{
				get
				{
					return new DeclarationIdentifier(TemplateDeclarationId);
				}
			}

			public override LocationInfo LocationInfo
			{
				get
				{
					return ExtAppWebSiteWizardAspects.TemplateLocation;
				}
			}

			public override ExtAppWebSiteTemplate GetValue(ref object instance, Arguments index, object aspectArgs)
			{
				return ((ExtAppWebSiteWizard)instance)._templateField;
			}

			public override void SetValue(ref object instance, Arguments index, ExtAppWebSiteTemplate value, object aspectArgs)
			{
				((ExtAppWebSiteWizard)instance)._templateField = value;
			}
		}
	}
}
