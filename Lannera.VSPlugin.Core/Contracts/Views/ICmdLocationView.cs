/*
 * Declares a view shown through ShowForm, which returns a bool.
 */
namespace Lannera.VSPlugin.Core.Contracts.Views
{
    public interface ICmdLocationView
    {
        bool ShowForm();
    }
}
