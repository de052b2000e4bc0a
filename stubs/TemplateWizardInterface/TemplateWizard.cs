// Stand-in for Microsoft.VisualStudio.TemplateWizardInterface (not served): the wizard contract
// that Visual Studio's template engine calls on the plug-in's wizards.
using System;
using System.Collections.Generic;
using EnvDTE;

namespace Microsoft.VisualStudio.TemplateWizard
{
    public enum WizardRunKind
    {
        AsNewItem,
        AsMultiProject,
        AsNewProject
    }

    public interface IWizard
    {
        void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams);

        void ProjectFinishedGenerating(Project project);

        void ProjectItemFinishedGenerating(ProjectItem projectItem);

        bool ShouldAddProjectItem(string filePath);

        void BeforeOpeningFile(ProjectItem projectItem);

        void RunFinished();
    }

    /// <summary>Thrown by a wizard to cancel the template and undo what it created.</summary>
    public class WizardBackoutException : Exception
    {
        public WizardBackoutException()
        {
        }

        public WizardBackoutException(string message) : base(message)
        {
        }
    }
}
