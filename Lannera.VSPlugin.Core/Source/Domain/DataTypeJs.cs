/*
 * Lists lowercase data type names, with @ letting C# keywords serve as members.
 */
namespace Lannera.VSPlugin.Core.Source.Domain
{
    public enum DataTypeJs
    {
        auto,
        boolean,
        date,
        @float,
        @int,
        @string
    }
}
