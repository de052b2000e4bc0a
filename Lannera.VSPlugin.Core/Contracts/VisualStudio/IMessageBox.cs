/*
 * Declares a single method that shows a message string.
 */
namespace Lannera.VSPlugin.Core.Contracts.VisualStudio
{
    public interface IMessageBox
    {
        void ShowMessage(string message);
    }
}
