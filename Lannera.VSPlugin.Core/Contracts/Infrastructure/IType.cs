/*
 * Exposes a type's simple name and assembly-qualified name.
 */
namespace Lannera.VSPlugin.Core.Contracts.Infrastructure
{
    public interface IType
    {
        string Name { get; }

        string AssemblyQualifiedName { get; }
    }
}
