using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using EnvDTE;

namespace Lannera.VSPlugin.Wizards.Source.Adapters
{
    public static class ProjectExtensions
    {
        public static IProject Adapt(this Project project)
        {
            return new ProjectAdapter(project);
        }
    }
}
