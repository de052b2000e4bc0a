/*
 * Internal data holder carrying one namespace string in a public field.
 */
namespace Lannera.VSPlugin.Core.Source.Services.Tern.DTO
{
    class NamespaceResponse
    {
        public string Namespace;
    }
}
