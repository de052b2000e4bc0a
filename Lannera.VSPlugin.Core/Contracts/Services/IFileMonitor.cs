/*
 * Declares a monitor lifecycle over a path, with isSolution defaulting to false.
 */
namespace Lannera.VSPlugin.Core.Contracts.Services
{
    public interface IFileMonitor
    {
        void Initialize(string path, bool isSolution = false);
        void Enable();
        void Suspend();
        void Close();
    }
}
