#pragma warning disable 1591

using PostSharp.Aspects;
using PostSharp.Reflection;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Source.ViewModels.WorkspaceWizard;

namespace PostSharp.ImplementationDetails_b4a4f77f
{
    /// <summary>
    /// The aspect instances of this assembly that the woven code reads by index.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    internal static class AspectRegistry
    {
        internal static readonly Aspect[] aspects1 =
        {
            new LogElapsedTimeAttribute(),
            new TraceEnterAndExitAttribute(),
            new InjectAttribute(),
            new InjectAttribute(),
            new InjectAttribute(),
            new InjectAttribute(),
            new InjectAttribute(),
            new InjectAttribute(),
            new InjectAttribute(),
            new InjectAttribute(),
            new InjectAttribute(),
            new InjectAttribute(),
            new InjectAttribute()
        };
    }

    /// <summary>
    /// Initializes the aspects of the woven WorkspaceWizardViewModel.AddSdkToWorkspace setter:
    /// a26 raises PropertyChanged for the property itself, a25 for SdkLocation, whose validation depends on it.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    internal static class PostSharpInitializer
    {
        internal static readonly LocationInfo _1;
        internal static readonly NotifyPropertyChangedAttribute a25;
        internal static readonly NotifyPropertyChangedAttribute a26;

        static PostSharpInitializer()
        {
            _1 = new LocationInfo(typeof(WorkspaceWizardViewModel).GetProperty("AddSdkToWorkspace"));
            a25 = new NotifyPropertyChangedAttribute { PropertyName = "SdkLocation" };
            a25.RuntimeInitialize(_1);
            a26 = new NotifyPropertyChangedAttribute();
            a26.RuntimeInitialize(_1);
        }

        public static void Initialize()
        {
        }
    }
}

#pragma warning restore 1591
