using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;

namespace Lannera.VSPlugin.Wizards.Source.Adapters
{
    public static class ProjectItemExtensions
    {
        public static IProjectItem Adapt(this ProjectItem projectItem)
        {
            return new ProjectItemAdapter(projectItem);
        }
    }
}
