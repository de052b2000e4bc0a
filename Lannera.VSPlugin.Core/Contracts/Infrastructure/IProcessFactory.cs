/*
 * Creates IProcess instances from an executable and arguments. Overloads add a working directory,
 * and each form also has a Debug variant.
 */
namespace Lannera.VSPlugin.Core.Contracts.Infrastructure
{
    public interface IProcessFactory
    {
        IProcess CreateProcess(string fileName, string arguments);

        IProcess CreateProcessDebug(string fileName, string arguments);

        IProcess CreateProcess(string fileName, string arguments, string workingDirectory);

        IProcess CreateProcessDebug(string fileName, string arguments, string workingDirectory);
    }
}
