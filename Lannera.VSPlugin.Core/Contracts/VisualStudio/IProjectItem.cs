/*
 * Declares an item with its containing project, full name and deletion.
 */
namespace Lannera.VSPlugin.Core.Contracts.VisualStudio
{
    public interface IProjectItem
    {
        IProject ContainingProject { get; }
        string FullName { get; }

        void Delete();
    }
}
