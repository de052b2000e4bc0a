/*
 * Declares building a publishing profile for one project, annotated as not null.
 */
using Lannera.VSPlugin.Core.Annotations;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;

namespace Lannera.VSPlugin.Core.Contracts.Services
{
    public interface IPublishingProfileBuilder
    {
        void BuildProfile([NotNull]IProject project);
    }
}
