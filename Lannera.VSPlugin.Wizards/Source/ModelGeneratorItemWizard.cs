/*
 * Runs as a Visual Studio item template wizard: RunStarted shows a modal form, keeps its view
 * model in _viewModel and adds a lowercase item-name token; after the item file is generated,
 * ProjectItemFinishedGenerating writes the chosen members as fields into it and adjusts its
 * namespace through the parser client. The other IWizard hooks do nothing.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TemplateWizard;
using EnvDTE;
using Lannera.VSPlugin.Core.Source.Utils;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Source.ViewModels.ModelGenerator;
using Lannera.VSPlugin.Wizards.Source.Utils;
using Lannera.VSPlugin.Wizards.Source.UI;
using Lannera.VSPlugin.Core.Source.Aspects;


namespace Lannera.VSPlugin.Wizards.Source
{
    class ModelGeneratorItemWizard : IWizard
    {
        [Inject]
        private IParserClient _parserClient { get; set; }

        [Inject]
        private IModelGenerator _modelGenerator { get; set; }

        public void BeforeOpeningFile(ProjectItem projectItem)
        {

        }

        public void ProjectFinishedGenerating(Project project)
        {
        }

        public void RunFinished()
        {
        }

        public bool ShouldAddProjectItem(string filePath)
        {
            return true;
        }

        private ModelGeneratorViewModel _viewModel;

        public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams)
        {
            var modelGeneratorForm = new ModelGeneratorForm();
            var dialogResult = modelGeneratorForm.ShowModal();
            // Any result other than true, including null from closing the form, backs out so no
            // item is added.
            if (dialogResult != true)
            {
                throw new WizardBackoutException();
            }

            _viewModel = (ModelGeneratorViewModel)modelGeneratorForm.DataContext;
            
            // Lowercased copy of the item name, e.g. "OrderLine" becomes "orderline".
            replacementsDictionary["$safeitemnamelower$"] = replacementsDictionary["$safeitemname$"].ToLower();
        }

        public void ProjectItemFinishedGenerating(ProjectItem projectItem)
        {
            var modelFilePath = projectItem.FileNames[0];

            // Uses the _viewModel set in RunStarted, so RunStarted must have run first.
            _modelGenerator.GenerateFields(modelFilePath, _viewModel.Members);

            WizardUtils.FixAppNamespaceInProjectItem(projectItem, _parserClient);
        }
    }
}
