/*
 * Declares a solution with its path, its folder, all and active projects, lookup by name, a Debug
 * or Release configuration, and types as TypeDto.
 */
using System.Collections.Generic;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Source.Domain;

namespace Lannera.VSPlugin.Core.Contracts.VisualStudio
{
    public interface ISolution
    {
        string FullName { get; }

        string SolutionFolder { get; }

        IEnumerable<IProject> Projects { get; }

        IEnumerable<IProject> ActiveProjects { get; }

        IProject GetProjectByName(string name);

        SolutionConfiguration Configuration { get; }

        IEnumerable<TypeDto> Types { get; }
    }
}
