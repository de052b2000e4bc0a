/*
 * Lists five build kinds; default(BuildType) is Production, the first member.
 */
namespace Lannera.VSPlugin.Core.Source.Domain
{
    public enum BuildType
    {
        Production,
        Development,
        Testing,
        Native,
        Package
    }
}
