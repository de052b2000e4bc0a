/*
 * Contract for a project template started synchronously from an ExtInfoBase config and the current
 * project.
 */
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;

namespace Lannera.VSPlugin.Core.Contracts.Extensions.Templates
{
    public interface IExtAppProjectTemplate
    {
        void Start(ExtInfoBase config, IProject currentProject);
    }
}
