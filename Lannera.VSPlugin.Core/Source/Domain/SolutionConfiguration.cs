/*
 * Lists the two values that ISolution.Configuration can report.
 */
namespace Lannera.VSPlugin.Core.Source.Domain
{
    public enum SolutionConfiguration
    {
        Debug,
        Release
    }
}
