/*
 * Lists three package kinds; Theme, the first, is the default value.
 */
namespace Lannera.VSPlugin.Core.Source.Domain
{
    public enum PackageType
    {
        Theme,
        Code,
        Locale
    }
}
