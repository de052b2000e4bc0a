// Stand-in for VsWebSite.Interop (not served): the web site project automation the wizards call.
namespace VsWebSite
{
    /// <summary>The automation object of a web site project (Project.Object).</summary>
    public interface VSWebSite
    {
        void Refresh();
    }

    /// <summary>What a web project starts when debugging.</summary>
    public enum webStartAction
    {
        webStartActionSpecificPage = 1
    }
}
