/*
 * Declares writing to, clearing, activating and hiding named output panes; one WriteLine overload
 * omits the pane name.
 */
namespace Lannera.VSPlugin.Core.Contracts.VisualStudio
{
    public interface IOutputWindow
    {
        void Activate(string paneName);

        void WriteLine(string text);

        void WriteLine(string text, string paneName);

        void Clear(string paneName);

        void Hide(string paneName);
    }
}
