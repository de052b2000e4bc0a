using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Source.Validation;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Source.Utils;
using Lannera.VSPlugin.Core.Source.Aspects;

namespace Lannera.VSPlugin.Core.Source.Extensions.Templates
{
    public class ViewPackage : ValidatableObject
    {
        private string _fullName;

        [Inject]
        private IExtService _extService { get; set; }

        IProject _project;

        string _viewFullName;

        [ViewPackageNameValidator]
        [Required]
        public string FullName
        {
            get
            {
                return _fullName;
            }

            set
            {
                _fullName = value;

                if (_fullName.IsNullOrEmpty())
                {
                    Name = null;
                    Path = null;

                    return;
                }

                var names = _fullName.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

                Name = names.LastOrDefault();
                Path = string.Join("\\", names.Select(x => x.ToCamelcase()));
            }
        }

        public string SassFullName { get; set; }

        [ViewPackageNamespaceValidator]
        [Required(ErrorMessageResourceType = typeof(Errors), ErrorMessageResourceName = "InvalidViewPackageLocation")]
        public string DestinationPath { get; set; }

        [Required]
        public string Name { get; set; }

        [Required]
        public string Path { get; set; }

        public bool CreateViewModel { get; set; }

        public bool CreateViewController { get; set; }

        public bool CreateSass { get; set; }

        public bool CreateCompletePackage
        {
            get { return CreateViewModel && CreateViewController; }
        }

        public bool CreateViewAndModel
        {
            get { return CreateViewModel && CreateViewController == false; }
        }

        public bool CreateViewAndController
        {
            get { return CreateViewModel == false && CreateViewController; }
        }

        public bool CreateViewOnly
        {
            get { return CreateViewModel == false && CreateViewController == false; }
        }

        public bool ShouldAddProjectItem(string file)
        {
            switch (file)
            {
                case "ViewModel.js":
                    return CreateViewModel;

                case "ViewController.js":
                    return CreateViewController;

                case "View.js":
                    return CreateCompletePackage;

                case "ViewForModelOnly.js":
                    return CreateViewAndModel;

                case "ViewForControllerOnly.js":
                    return CreateViewAndController;

                case "ViewWithoutModelOrController.js":
                    return CreateViewOnly;

                default:
                    return false;
            }
        }

        public void ProjectItemFinishedGenerating(IProjectItem projectItem)
        {
            if (projectItem.FullName.EndsWith("Controller.js") || projectItem.FullName.EndsWith("Model.js")) return;
            
            _project = projectItem.ContainingProject;
            _viewFullName = projectItem.FullName;
        }

        public void RunFinished()
        {
            if (!CreateSass) return;

            SassFullName = _extService.CreateSassFileForView(_viewFullName);
            
            if (_project != null && SassFullName != null)
            {
                _project.AddFromFile(SassFullName);
            }
        }
    }
}
