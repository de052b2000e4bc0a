/*
 * Lists three toolkit choices; Universal, the first, is the default value.
 */
namespace Lannera.VSPlugin.Core.Source.Domain
{
    public enum Toolkit
    {
        Universal,
        Classic,
        Modern
    }
}
