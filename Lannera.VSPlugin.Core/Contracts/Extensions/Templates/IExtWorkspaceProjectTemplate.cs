/*
 * Contract for a workspace project template with two entry points: a synchronous Start on a
 * project and an asynchronous StartAsync on a project item.
 */
using System;
using System.Threading.Tasks;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;

namespace Lannera.VSPlugin.Core.Contracts.Extensions.Templates
{
    public interface IExtWorkspaceProjectTemplate
    {
        void Start(ExtInfoBase config, IProject currentProject);

        Task StartAsync(ExtInfoBase config, IProjectItem projectItem, Action finishCallback);
    }
}
