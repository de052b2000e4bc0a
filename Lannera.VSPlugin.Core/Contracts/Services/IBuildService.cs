/*
 * Declares building a sequence of projects asynchronously, with one BuildType applied to the whole
 * call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Source.Domain;

namespace Lannera.VSPlugin.Core.Contracts.Services
{
    public interface IBuildService
    {
        Task BuildAsync(IEnumerable<IProject> projects, BuildType buildType);
    }
}
