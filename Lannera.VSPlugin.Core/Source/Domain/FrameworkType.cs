/*
 * Lists the two framework kinds; Ext, the first, is the default value.
 */
namespace Lannera.VSPlugin.Core.Source.Domain
{
    public enum FrameworkType
    {
        Ext,
        Touch
    }
}
